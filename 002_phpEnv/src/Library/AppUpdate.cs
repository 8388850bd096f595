/*
 * Downloads a JSON map of version to update entry from UpdateInfoUrl, keeps it in the shared
 * static RemoteVersionList, and classifies the running version against it. InitUpdate must return
 * true before CompareVersion is called, because CompareVersion reads the list's first key and
 * throws on the empty initial dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using phpEnv.Data.Entity;
using phpEnv.Data.Enum;

namespace phpEnv.Library
{
    /// <summary>
    /// 软件更新逻辑
    /// </summary>
    class AppUpdate
    {
        /// <summary>
        /// 更新URL
        /// </summary>
        public static string UpdateInfoUrl { get; set; }

        /// <summary>
        /// 所有的版本号列表
        /// </summary>
        public static Dictionary<Version, UpdateEntity> RemoteVersionList { get; private set; } = new Dictionary<Version, UpdateEntity>();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="canTestUpdate"></param>
        /// <returns></returns>
        public static async Task<bool> InitUpdate(bool canTestUpdate = false)
        {
            try
            {
                // Any download or parse failure lands in the catch below and yields false. The
                // JSON text "null" deserializes to null and is rejected next.
                RemoteVersionList = JsonConvert.DeserializeObject<Dictionary<Version, UpdateEntity>>(await GetUpdateJson());
                if (RemoteVersionList == null || RemoteVersionList.Count == 0)
                {
                    return false;
                }
                // Unless test builds are allowed, entries flagged IsTest are dropped, so
                // CompareVersion never sees them.
                if (!canTestUpdate)
                {
                    foreach (var s in RemoteVersionList)
                    {
                        if (s.Value.IsTest)
                        {
                            RemoteVersionList.Remove(s.Key);
                        }
                    }
                }
                // Rebuilds the dictionary from the entries sorted ascending by Version;
                // CompareVersion takes Keys.First() as its comparison point.
                RemoteVersionList = RemoteVersionList.OrderBy(o => o.Key).ToDictionary(p => p.Key, p => p.Value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取更新版本的json内容
        /// </summary>
        /// <returns></returns>
        private static async Task<string> GetUpdateJson()
        {
            try
            {
                // On a timeout HttpClient raises a cancellation exception rather than
                // HttpRequestException, so it is not rewrapped here, but InitUpdate's catch still
                // turns it into false.
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
                return await client.GetStringAsync(UpdateInfoUrl);
            }
            catch (HttpRequestException hre)
            {
                throw new Exception("获取远程更新失败，" + hre.Message);
            }
        }

        /// <summary>
        /// 与远程仓库的版本进行比较
        /// </summary>
        /// <param name="projectAppVersion">程序版本对象</param>
        /// <returns>大于则更新，等于则检测热更新，小于则不更新</returns>
        public static UpdateTypeEnum CompareVersion(Version projectAppVersion)
        {
            // Example with remote keys 1.2 and 1.3: app 1.1 gives DownloadFull and app 1.3 gives
            // Update. App 1.2.5 or 1.4 gives None, being neither older than 1.2 nor a key. Keys
            // match exactly, so 1.3 and 1.3.0 differ.
            if (RemoteVersionList.Keys.First() > projectAppVersion)
            {
                return UpdateTypeEnum.DownloadFull;
            }
            if (RemoteVersionList.ContainsKey(projectAppVersion))
            {
                return UpdateTypeEnum.Update;
            }

            return UpdateTypeEnum.None;
        }
    }
}
