/*
 * Wraps a blocking web-service call in a task so that callers can await the pack list instead of
 * waiting on it.
 */
using flash.yadservice;
using System.Threading.Tasks;

namespace flash.bll
{
    public static class asyncWebService
    {
        public static Task<pack[]> getPacksByBasketIdAsync(WebService ws,string atoken,int basketId)
        {
            // Task.Run performs the synchronous call on a thread-pool thread. Any exception it
            // throws is raised when the task is awaited.
            return Task.Run(() => ws.getPkgsByBasketId(atoken, basketId));
        }
    }
}
