/*
 * Exposes a fixed string held in a readonly field through getkey.
 */
using System;
using System.Web;

namespace flash.bll
{
    public class token
    {
        private readonly string p1 = "YOUR_BILLING_PUBLIC_KEY";

        public String getkey()
        {
            return p1;
        }
    }
}
