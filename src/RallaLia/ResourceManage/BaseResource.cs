/*
 * Holds the path and name shared by every resource descriptor that the managers load and cache.
 */
using System;
namespace RallaLia.ResourceManage
{
    public class BaseResource
    {
        private string path;

        /// <summary>
        /// 资源路径
        /// </summary>
        public string Path
        {
            get
            {
                return path;
            }

            private set
            {
                path = value;
            }
        }

        private string name;

        /// <summary>
        /// 资源名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public BaseResource(string path, string name)
        {
            this.Path = path;
            // A null or empty name falls back to the text after the last '/', e.g. "UI/Main/Login"
            // gives "Login". A path without '/' is used whole, and a null path throws here.
            if (!string.IsNullOrEmpty(name))
            {
                this.Name = name;
            }
            else
                this.Name = path.Substring(path.LastIndexOf('/') + 1);
        }
        public override string ToString()
        {
            return string.Format("path : {0}", Path);
        }
    }
}
