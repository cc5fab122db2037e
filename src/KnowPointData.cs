/*
 * Pairs a KnowPoint component with a Meta record and holds no behavior.
 */
using DataModel;

public class KnowPointData
{
    public KnowPoint knowPoint;
    public Meta meta;
}
