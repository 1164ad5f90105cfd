/*
 * Fetches a pack icon by pack id, cache first. A packIcon cache row is dropped when it is over
 * three days old; otherwise its bytes are returned. On a miss, the request token and pack id are
 * posted to the getpackpic service, and a non-empty reply is stored before it is returned. Any
 * exception yields null.
 */
using System;
using System.Linq;
using System.Net;
using System.Collections.Specialized;
using System.Threading.Tasks;
using flash.Model.Crud;
using flash.Model.Table;

namespace flash.bll
{
    /// <summary>
    /// A pack's icon from the same three-day packIcon cache the basket grid and my packs use, else
    /// from the server (then cached); null when neither has one.
    /// </summary>
    public static class packIconCache
    {
        public static async Task<byte[]> getAsync(int packId)
        {
            cacheCrud cc = new cacheCrud(false, false);
            try
            {
                cache mycache = cc.Where(p => p.type_id == packId)
                    .Where(p => p.CacheType == cacheType.packIcon)
                    .FirstOrDefault();
                // Compares whole dates: a row cached on day 1 is still used on day 4 (3 days is
                // not more than 3) and dropped from day 5 on.
                if (mycache != null && DateTime.Now.Date - mycache.dateOfCache.Date > new TimeSpan(3, 0, 0, 0))
                {
                    cc.Delete(mycache);
                    mycache = null;
                }
                if (mycache != null)
                    return mycache.photo;

                NameValueCollection form = new NameValueCollection();
                form["requesttoken"] = utility.requestToken;
                form["pkgid"] = packId.ToString();
                byte[] photo = await new WebClient().UploadValuesTaskAsync(new Uri(flash.yadservice.WebService.BaseUrl + "/service/getpackpic/"), form);
                // An empty reply is not cached, so the next call asks the server again.
                if (photo == null || photo.Length == 0)
                    return null;
                cc.Add(new cache { photo = photo, dateOfCache = DateTime.Now, type_id = packId, CacheType = cacheType.packIcon }, true);
                return photo;
            }
            catch
            {
                return null;
            }
        }
    }
}
