/*
 * Describes a UI object by its path, name and type.
 */
using System;
namespace RallaLia.ResourceManage
{
    public class UIResource : BaseResource
    {
        /// <summary>
        /// View objects are instantiated from Resources by path. Scene objects are already in the
        /// scene and are found by GameObject.Find on the path.
        /// </summary>
        public enum UIResType
        {
            UIResType_View = 0,
            UIResType_Scene = 1
        }

        private UIResType type;

        public UIResType Type
        {
            get
            {
                return type;
            }

            private set
            {
                type = value;
            }
        }

        public UIResource(string path, UIResType type = UIResType.UIResType_View, string name = "") : base(path, name)
        {
            this.Type = type;
        }
        public override string ToString()
        {
            return string.Format("path : {0}", Path);
        }
    }
}
