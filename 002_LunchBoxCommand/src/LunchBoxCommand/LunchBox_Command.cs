/*
 * Undo commands for the lunch box editor, each recording the state from before a change. Each
 * constructor copies that earlier state and sets mId for its kind; Undo later writes it back
 * through the LunchBoxManager singleton. MoveFoodObject keeps the food's instance id rather than a
 * reference, and finds the live object again in foodObjects when undone.
 */
using LunchBoxCommand;
using UnityEngine;

namespace LunchBoxCommand
{
    [System.Serializable]
    public class MoveFoodObject : ICommand
    {
        private Vector2 mPos;
        private float mRot;
        private float mScale;

        private int mInstanceId;

        public MoveFoodObject(FoodObject moveObject, LunchBoxSaveData.FoodDataRecord preMove)
        {
            mPos = preMove.position;
            mRot = preMove.rotation;
            mScale = preMove.scale;
            // Only the id is kept, so Undo matches against whatever object currently carries this
            // id.
            mInstanceId = moveObject.mInstanceId;

            mId = eCommand.MOVE;
        }

        public override void Undo()
        {
            FoodObject moveObject = LunchBoxManager.GetInstance().foodObjects.Find((obj) => { return obj.mInstanceId == mInstanceId;});

            moveObject.SetPosition(mPos);
            moveObject.SetRotation(mRot);
            moveObject.SetScale(mScale);

            // Clears the selection once the earlier transform is restored.
            LunchBoxManager.GetInstance().SetSelectingFood(null);
        }
    }

    [System.Serializable]
    public class ChangeLunchBox : ICommand
    {
        private int mPreLunchBoxIndex;

        public ChangeLunchBox(int preLunchBoxIndex)
        {
            mPreLunchBoxIndex = preLunchBoxIndex;
            mId = eCommand.CHANGE_LUNCHBOX;
        }

        public override void Undo()
        {
            // Selects the lunch box by the index it had before the change.
            LunchBoxManager.GetInstance().SetSelectingBox(mPreLunchBoxIndex);
        }
    }

}
