/*
 * Garden plot that steps through bed, sprout and tree states, each with its own sprite, and
 * rebuilds its collider after every change.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class GardenTree : BaseMapObject
    {
        /// <summary>
        /// plowedGround is an alias with the same value as bed.
        /// </summary>
        public enum State { bed, sprout, tree, plowedGround = bed }

        #region Variables

        public State state = State.bed;
        public int treeNum = 0;
        public GameObject bed;

        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            SetState(State.bed);
        }

        public void SetState(State newState)
        {
            state = newState;

            // The separate bed object is hidden in the bed state and shown under sprouts and
            // trees.
            bed.gameObject.SetActive(state != State.bed);

            if (state == State.bed)
            {
                SpriteObject.SetSprite(objectsAtlas, "garden_bed_1");
            }
            else if (state == State.sprout)
            {
                SpriteObject.SetSprite(objectsAtlas, "garden_sprout");
            }
            else if (state == State.tree)
            {
                // treeNum picks the tree variant; Init does not set it.
                SpriteObject.SetSprite(objectsAtlas, "garden_tress_" + treeNum);
            }

            SpriteObject.ForceCreateCollider();
        }
        #endregion

    }
}
