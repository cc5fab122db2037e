using UnityEngine;

/// <summary>
/// UIDragDropItem allows dragged objects (icons) to be dragged beyond the panel that they are currently in.
/// For instance it's useful for making rearrangeable lists, inventory systems, and similar. Note that even
/// though it depends on UIDragDropRoot for this, it is an optional component. You don't need to use it if
/// you don't want to drag items across panels.
/// </summary>
public class DoUIDragDropItem : UIDragDropItem
{
	/// <summary>
	/// Start the drag event and perform the drag.
	/// </summary>

	protected override void OnDragDropStart()
	{
		// Disable the drag scroll view script
		if (mDragScrollView != null) mDragScrollView.enabled = false;

		// Disable the collider so that it doesn't intercept events
		if (mButton != null)
		{
			mButton.isEnabled = false;
		}
		else if (mCollider != null)
		{
			mCollider.enabled = false;
		}

		// Re-parent the item
		mTouchID = UICamera.currentTouchID;
		// The grid and table are looked up from the original parent, so the list the item left can
		// close the gap once it is reparented.
		mParent = mTrans.parent;
		mRoot = NGUITools.FindInParents<UIRoot>(mParent);
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);

		// Without a drag root the item stays under its old parent. Zeroing z keeps it from drawing
		// behind or in front of its new siblings.
		if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
		Vector3 pos = mTrans.localPosition;
		pos.z = 0f;
		mTrans.localPosition = pos;

		// Disable the spring movement
		TweenPosition tp = GetComponent<TweenPosition>();
		if (tp != null) tp.enabled = false;

		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null) sp.enabled = false;

		// Notify the table of the change
		NGUITools.MarkParentAsChanged(gameObject);

		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
		// Records the removal against the slot the item came from, before its parent changes.
		AddOrRemove(mParent, mTrans,false);
	}



	/// <summary>
	/// Perform the drag and drop operation.
	/// </summary>

	protected override void OnDragDropRelease(GameObject surface)
	{
		if (!cloneOnDrag)
		{
			mTouchID = int.MinValue;

			// Re-enable the collider
			if (mButton != null)
			{
				mButton.isEnabled = true;
			}
			else if (mCollider != null)
			{
				mCollider.enabled = true;
			}

			// Is there a droppable container?
			UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;

			// 当目标窗口为UIGrid，并且包含子物体的时候，重绘物体将自动还原。
			if (container != null && container.reparentTarget != null && container.reparentTarget.name.Equals("UIGrid") && container.reparentTarget.GetComponent<UIGrid>().GetChildList().Count > 0)
			{
				container = null;
			}
		
			if (container != null)
			{
				// Container found -- parent this object to the container
				mTrans.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
				Vector3 pos = mTrans.localPosition;
				pos.z = 0f;
				mTrans.localPosition = pos;
			}
			else if (mOTrans != null)
			{
				// Revert to the original parent
				mTrans.parent = mOTrans;
			}
			else
			{
				// No original parent -- just use the UI root
				mTrans.parent = mParent;
			}
			// The grid and table are looked up again from the new parent, so the list that now
			// holds the item is the one repositioned.
			mParent = mTrans.parent;
			mGrid = NGUITools.FindInParents<UIGrid>(mParent);
			mTable = NGUITools.FindInParents<UITable>(mParent);

			// Re-enable the drag scroll view
			if (mDragScrollView != null) mDragScrollView.enabled = true;

			// Notify the table of the change
			NGUITools.MarkParentAsChanged(gameObject);

			if (mGrid != null) mGrid.repositionNow = true;
			if (mTable != null) mTable.repositionNow = true;
			
			// For a "UIGrid1" slot the local position is cast to whole units and z is dropped. The
			// values read from the slot's parent are not used.
			if (mParent.name.Equals("UIGrid1")) {
				int pX = (int)mParent.parent.localPosition.x;
				int pY = (int)mParent.parent.localPosition.y;
				int pW = (int)mParent.parent.GetComponent<BoxCollider>().size.x;
				int pH = (int)mParent.parent.GetComponent<BoxCollider>().size.y;

				int cX = (int)mTrans.localPosition.x;
				int cY = (int)mTrans.localPosition.y;
				int cW = (int)mTrans.GetComponent<BoxCollider>().size.x;
				int cH = (int)mTrans.GetComponent<BoxCollider>().size.y;

				mTrans.localPosition = new Vector3(cX, cY);
			}

			AddOrRemove(mParent, mTrans, true);
		}
		else NGUITools.Destroy(gameObject);
	}

	/// <summary>
	/// Returns the {x, y} shift that moves a centered rectangle p back inside a centered bounds b.
	/// Example: with bh 100, py 40 and ph 30 the top is 55, so y becomes -5. When p is wider or
	/// taller than b, the right or bottom check runs last and sets the result.
	/// </summary>
	int[] rectTorectOff(int bx, int by,int bw,int bh, int px, int py, int pw, int ph) {
		int px2 = 0;
		int py2 = 0;

		int ptop = py + ph / 2;
		int pbtn = py - ph / 2;
		int pleft = px - pw / 2;
		int pright = px + pw / 2;

		if (ptop > bh / 2) {
			py2 = bh / 2 - ptop;
		}
		if (pbtn < -bh / 2) {
			py2 = -bh / 2 - pbtn;
		}
		if (pleft < -bw / 2) {
			px2 = -bw / 2 - pleft;
		}
		if (pright > bw / 2) {
			px2 = bw / 2 - pright;
		}
		int[] rectOff ={px2,py2};
		return rectOff;
	}

	/// <summary>
	/// Records the answer only when the slot's parent carries a UserDataModel and so does the item.
	/// "UIGrid1" slots keep an array keyed by serial number together with position and size. Other
	/// slots hold one serial number, and removing the item clears it to an empty string.
	/// </summary>
	void AddOrRemove(Transform _parent, Transform _chlid, bool _isAdded) {
		if (_parent.parent.GetComponent<UserDataModel>() != null) {
			//题目模板级组件
			UserDataModel parentModel = _parent.parent.GetComponent<UserDataModel>();
			UserDataModel chlidModel = null;
			//单元组件
			if (_chlid.GetComponent<UserDataModel>() != null) {
				chlidModel = _chlid.GetComponent<UserDataModel>();
			}
			
			//如果存在题目组件和单元组件，则执行条件判断
			if(parentModel != null && chlidModel != null){
				bool isArraySlot = false;
				if (_parent.name.Equals("UIGrid1")) {
					isArraySlot = true;
				}
				Debug.Log("Bool:"+isArraySlot);
				if (_isAdded) {
					//如果item被拖进来了
					if (isArraySlot) {
						parentModel.collModel.result.SetResultArr(chlidModel.elementModel.SerialNum,(int)_chlid.localPosition.x, (int)_chlid.localPosition.y,(int)_chlid.GetComponent<BoxCollider>().size.x,
							(int)_chlid.GetComponent<BoxCollider>().size.y);

						Debug.Log("mParentxxxx:"+_parent.name+"  _model.elementModel.SerialNum:"+chlidModel.elementModel.SerialNum);
					}
					else {
						parentModel.collModel.result.SetResult(chlidModel.elementModel.SerialNum);
						Debug.Log("mParentqqqq:"+_parent.name+"  _model.elementModel.SerialNum:"+chlidModel.elementModel.SerialNum);
					}
				}
				else {
					//如果item被拿出来了
					if (isArraySlot)
					{
						parentModel.collModel.result.RemoveResultArr(chlidModel.elementModel.SerialNum);
						Debug.Log("RemoveResultArr:"+_parent.name+"  _model.elementModel.SerialNum:"+chlidModel.elementModel.SerialNum);
					}
					else {
						parentModel.collModel.result.SetResult(string.Empty);
						Debug.Log("RemoveResult:"+_parent.name);
					}
				}
			}
		}
	}
}
