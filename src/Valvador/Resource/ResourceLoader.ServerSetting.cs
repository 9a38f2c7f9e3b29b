using UnityEngine;

namespace Valvador.Resource
{
    public partial class ResourceLoader
    {
        static WWW serverSettingWWW;

        /// <summary>
        /// The server setting download (BuildPhaseSetting's InitUrl), started on first use and
        /// kept until ClearServerSettingWWW.
        /// </summary>
        public static WWW ServerSettingWWW
        {
            get
            {
                if (serverSettingWWW == null)
                    serverSettingWWW = new WWW(BuildPhaseSetting.Instance.InitUrl);
                return serverSettingWWW;
            }
        }

        /// <summary>
        /// Drops the kept download, so the next ServerSettingWWW asks again.
        /// </summary>
        public static void ClearServerSettingWWW()
        {
            if (serverSettingWWW != null)
                serverSettingWWW.Dispose();
            serverSettingWWW = null;
        }
    }
}
