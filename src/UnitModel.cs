/// <summary>
/// A unit of HomeModel; InitTask opens its unit test, as a unit's test item on the map does.
/// </summary>
public class UnitModel
{
    public DataModel.UnitMetaAll unitMeta;

    public void InitTask()
    {
        GameUIManger.getInstance().showUnitTest(true, unitMeta);
    }
}
