/*
 * Describes one general asset by its path, an optional name and a load type that decides where and
 * how NormalResourceManager loads it.
 */
using System;
namespace RallaLia.ResourceManage
{
    /// <summary>
    ///  一般的资源类：Texture,Prefab(UI),GameObject，Shader，Text文件，Material等
    /// </summary>
    public class NormalResource : BaseResource
    {
        /// <summary>
        /// Order matters here. NormalResourceManager treats every value from
        /// NormalResType_Bundle_Texture onward as an asset bundle type, so bundle types must stay
        /// last.
        /// </summary>
        public enum NormalResType
        {
            NormalResType_Texture = 0,
            NormalResType_Prefab,
            NormalResType_GameObject,
            NormalResType_Shader,
            NormalResType_Text,
            NormalResType_Material,
            NormalResType_StreamingAssets_Text,
            NormalResType_Device_Text,
            NormalResType_Bundle_Texture,
            NormalResType_Bundle_Prefab,
            NormalResType_Bundle_Material,

        }

        private NormalResType type;
        public NormalResType Type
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

        /// <summary>
        /// Defaults to a Texture loaded from Resources. An empty name is derived from the path by
        /// BaseResource.
        /// </summary>
        public NormalResource(string path, NormalResType type = NormalResType.NormalResType_Texture, string name = "") : base(path, name)
        {
            this.Type = type;
        }
        public override string ToString()
        {
            return string.Format("path : {0}", Path);
        }
    }
}
