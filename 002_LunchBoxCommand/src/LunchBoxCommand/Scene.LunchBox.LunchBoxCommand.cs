/*
 * Undo records for food edits in the lunch box. Each command subclass saves, when it is built,
 * just enough state to reverse one action, and its Undo applies that state again through the
 * LunchBoxManager singleton. Foods are matched by mInstanceId rather than by object reference. A
 * food re-created by undoing a delete gets its old id back, so earlier commands still find it.
 * None of the subclasses override Excute; only Undo does work.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LunchBoxCommand {
	/// <summary>
	/// コマンドパターンのインターフェース
	/// </summary>
	[System.Serializable]
	public class ICommand {
		/// <summary>
		/// Each subclass constructor sets this to its own eCommand value.
		/// </summary>
		[SerializeField]
		protected eCommand mId;

		public eCommand Id {
			get { return mId; }
		}

		//実行関数
		public virtual void Excute() {}

		//アンドゥ（一個戻る）
		public virtual void Undo() {}
	}

	/// <summary>
	/// 生成された時
	/// </summary>
	[System.Serializable]
	public class CreateFoodObject : ICommand {

		private int mInstanceId;


		/// <summary>
		/// Keeps only the instance id, so Undo looks the food up again in the manager's current
		/// list.
		/// </summary>
		public CreateFoodObject(FoodObject createObject) {
			mInstanceId = createObject.mInstanceId;
			mId = eCommand.CREATE;
		}

		//一個戻す
		public override void Undo() {

			//削除するオブジェクト
			FoodObject removeObject = LunchBoxManager.GetInstance().foodObjects.Find(
				delegate(FoodObject obj){
					return (obj.mInstanceId == mInstanceId);
				});

			// If no live food has that id, Undo does nothing.
			if(removeObject == null) {
				return;
			}

			//一個戻って「生成」なので削除する
			LunchBoxManager.GetInstance().DeleteFoodObject(removeObject);

			//選択解除
			LunchBoxManager.GetInstance().SetSelectingFood(null);
		}
	}

	/// <summary>
	/// 消された時
	/// </summary>
	[System.Serializable]
	public class DeleteFoodObject : ICommand {

		[SerializeField]
		private LunchBoxSaveData.FoodDataRecord mRecord;

		private int mInstanceId;

		public DeleteFoodObject(FoodObject deleteObject, LunchBoxSaveData.FoodDataRecord preMove){
			// Copies preMove field by field into a new record, so the snapshot holds the state
			// from before the delete.
			LunchBoxSaveData.FoodDataRecord record = new LunchBoxSaveData.FoodDataRecord();
			record.id = preMove.id;
			record.depth = preMove.depth;
			record.position = new Vector2(preMove.position.x, preMove.position.y);
			record.rotation = preMove.rotation;
			record.scale = preMove.scale;

			mRecord = record;
			mInstanceId = deleteObject.mInstanceId;
			mId = eCommand.DELETE;
		}



		//一個戻す
		public override void Undo() {
			// Re-creates the food from the snapshot, then copies back its old instance id so older
			// commands that refer to that id, such as a CreateFoodObject, still match it.
			FoodObject food = LunchBoxManager.GetInstance().AddFoodObject(mRecord);
			food.mInstanceId = mInstanceId;		//生成したアイテムに削除されたときのIDを複写する
			LunchBoxUndo.GetInstance().Pop();
			LunchBoxManager.GetInstance().SetSelectingFood(null);
		}
	}

	/// <summary> 
	/// 選択された時
	/// </summary>
	[System.Serializable]
	public class SelectFoodObject : ICommand {

		[SerializeField]
		private List<int>	mInstanceList,		//食材IDリスト
							mDepthList;			//食材の深度リスト

		/* 保存（バックアップ）したマネージャの情報 */
		private FoodObject mSelectingFoodObject;
		private string list;

		/// <summary>
		/// Saves every food's instance id and depth in parallel lists at matching indexes, plus the
		/// current selection, so Undo can put them back.
		/// </summary>
		public SelectFoodObject() {
			//現在の状態を保存する
			List<FoodObject> foodList = LunchBoxManager.GetInstance().foodObjects;
			mInstanceList = new List<int>(foodList.Count);
			mDepthList = new List<int>(foodList.Count);

			foreach(FoodObject f in foodList) {
				mInstanceList.Add(f.mInstanceId);
				mDepthList.Add(f.GetDepth());
			}

			mSelectingFoodObject = LunchBoxManager.GetInstance().GetSelectingFood();
			mId = eCommand.SELECT;
		}

		//一個戻す
		public override void Undo() {
			//IDと深度をもとに、マネージャに配置されている食材の深さを元に戻す
			List<FoodObject> foodList = LunchBoxManager.GetInstance().foodObjects;
			// For each saved id, finds the live food with that id and restores its depth; saved
			// ids with no live food are skipped.
			for(int iRoop = 0; iRoop < mInstanceList.Count; iRoop++) {
				for(int jRoop = 0; jRoop < foodList.Count; jRoop++) {
					if(foodList[jRoop].mInstanceId == mInstanceList[iRoop]) {
						foodList[jRoop].SetDepth(mDepthList[iRoop]);
						break;
					}
				}
			}
			// Sorts by the restored depths first, then restores the selection that was saved.
			LunchBoxManager.GetInstance().SortFoodObjectsByGetDepth();
			LunchBoxManager.GetInstance().SetSelectingFood(mSelectingFoodObject);
		}

	}
}
