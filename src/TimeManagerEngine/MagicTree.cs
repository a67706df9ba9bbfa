/*
 * Magic tree building whose Restore sets isRestore and plays its Animation component; Init only
 * runs the base setup.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class MagicTree : BaseBuilding
    {
        #region Variables
        
        [HideInInspector]
        public bool isRestore;

        public Animation m_Animator;

        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
        }       
        
        public void Restore()
        {
            isRestore = true;
            m_Animator.Play();
        }

        #endregion

    }
}
