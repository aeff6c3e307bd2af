using UnityEngine;
using UnityEngine.UI;
using LitJson;

public partial class DrawRoomScript : MonoBehaviour {	

	/// <summary>
	/// 结束门窗量尺，回到矩形房间
	/// </summary>
	public void EndRectDrawRoom()
	{
		// The house image is told the rectangle room ended before the follow-mouse object, its
		// line and the 2D room points are removed.
		DrawHouseImage.current.EndRectRoom();
		ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom start", false);
		isDrawRectRoom = false;
		this.RemoveFollowMouseGObjAndLine();		
		ShareMethods.showOrHidden2DRoomPoint(false);
		ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom end", false);
		
	}
	/// <summary>
	/// 显示墙中线
	/// </summary>
	public void MarkWallCenter()
	{
		ShareMethods.shareMethods.AddLogStrMessage("MarkWallCenter", false);
		wallMarkingLineType = WallMarkingLine.CenterWall;
	}
	/// <summary>
	/// 显示墙内线
	/// </summary>
	public void MarkWallInter()
	{
		ShareMethods.shareMethods.AddLogStrMessage("MarkWallInter", false);
		// Unlike MarkWallCenter, this redraws the marking lines right away.
		wallMarkingLineType = WallMarkingLine.InteriorWall;
		ReloadWallMarkingLine();
	}
	/// <summary>
	/// 删除房间
	/// </summary>
	public void DeleteRoom()
	{
		ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom start", false);

		//AP SDK
		if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			if (AccurateDrawCreateGObj.current.curGaiaRoom != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 1", false);
				AccurateDrawCreateGObj.current.deleteGaiaRoom();
			}
			// Provider type 1 shows the toast even after the Gaia room was deleted above, so both
			// can happen in one call.
			if (ShareMethods.currentProgramData.ProviderType == 1)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 2", false);
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，无法删除房间", 0);
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 3", false);
			this.DeleteSingleRoom();
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom end", false);
		// Runs on every path so the drawing help message matches the state after the delete.
		setDrawWallHelpMessage();
	}
	/// <summary>
	/// 修改2D房间里墙及产品属性  传入jsonString格式
	/// </summary>
	/// <param name="jsonvalue">Jsonvalue.</param>
	public void Modification2DHouseParams(string jsonvalue)
	{
		ShareMethods.shareMethods.AddLogStrMessage("Modification2DHouseParams jsonvalue = " + jsonvalue, false);
		ChangeType ct = new ChangeType();
		ct = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
		// Dispatches on the command name sent by the host app; a name that matches no case is
		// ignored without a log beyond the one above.
		switch (ct.methodType)
		{
			case "sure_2DProduct"://修改产品后按确认   主要修改长宽高三个

				// The last two flags differ from the rotate and mirror calls, which pass false
				// then true.
				ChangeProduct.Instance.Modification2DProductScale(ct.paramsAry, currentChooseProduct, true, false);
				break;
			case "sure_2DGroup"://模型组修改完车子
				ChangeProduct.Instance.Modification2DGroup(ct.paramsAry, currentChooseProduct);
				break;
			case "rotation_2DProduct":
				ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, ct.paramsAry.angle, false, true);
				break;
			case "finetuning_2DProduct":
				ChangeProduct.Instance.FurnitureFineTuning(ct.paramsAry.changeType, currentChooseProduct, false);
				break;
			case "finetuning_2DWall":
				OnClickFineTuning(ct.paramsAry.changeType);
				break;
			case "delete_2DProduct":
				ChangeProduct.Instance.DeleteFurniture(currentChooseProduct, true, false);
				break;
			case "copy_2DProduct":
				StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct, false));
				break;
			case "mirror_2DProduct":
				ChangeProduct.Instance.FurnitureMirrorImage(ct.paramsAry.MirrorValue, currentChooseProduct, false, true);
				break;
			// This command is accepted but does nothing.
			case "copy_2DDoorAndWindow":
				break;
			case "mirror_2DDoorAndWindow":
				// The door and window commands need a selection because they pass the selected
				// object's name; the product commands above pass currentChooseProduct without this
				// check.
				if (currentChooseProduct != null)
				{
					cChangeDoorWin.mirror_DoorAndWindow(ct.paramsAry.MirrorValue, currentChooseProduct.name, false, false);
				}
				break;
			case "delete_2DDoorAndWindow":
				if (currentChooseProduct != null)
				{
					cChangeDoorWin.delete_DoorAndWindow(currentChooseProduct.name, true);
				}
			break;
			case "sure_2DDoorAndWindow":
				if (currentChooseProduct != null)
				{
					cChangeDoorWin.sure_doorAndWindow(ct.paramsAry, currentChooseProduct.name);
				}
				break;
			
			case "separate_WallAndPoint":
				SplitWall(currentChooseWall);
				break;
			case "delete_WallAndPoint":
				ShareMethods.shareMethods.AddLogStrMessage("delete_WallAndPoint!!!!!!", false);
				DeleteWall(currentChooseWall, true, true);
				break;
			case "sure_WallAndPoint":
				SetWallLocation(currentChooseWall, ct.paramsAry.length);
				break;
			case "ChangeLightValue":
                // The light value is cast to float because the parsed parameter type is passed on
                // as is only after this conversion.
                CHouse3D.cHouse3D.ChangeNvironmentLight((float)ct.paramsAry.LightValue);
                break;
			
			case "delete_Room":
				DeleteRoom();
				break;
			case "sure_ChangeRoom":
				ModificationRoomName(ct.paramsAry);
				break;

		}
	}
	
	//开始或结束旋转产品
	public  void isStartOrEndRotateProduct(bool isStart)
	{
		ShareMethods.shareMethods.AddLogStrMessage("isStartOrEndRotateProduct isStart =" + isStart, false);
		if (isStart)
		{
			// Starting and ending must use the same selected product; if the selection changes in
			// between, EndRotateProduct gets a different object.
			cHouse2D.BeginRotateProduct(currentChooseProduct);
		}
		else
		{
			cHouse2D.EndRotateProduct(currentChooseProduct, true);
		}
		
	}
}
