/*
 * Exposes the Office login check as a method and as a delegate; any exception is logged and
 * reported as not logged in.
 */
using System;
using System.Runtime.Hosting;
using PrideMex.Util;

namespace PrideMex.Hosting.Office.SessionMgr
{
    public class LogginService: MarshalByRefObjectNoLifetime
    {
        public Func<bool> GetIsUserLoggedInFunc()
        {
            return (IsUserLoggedIn);
        }

        /// <summary>
        /// Returns false both when the user is not logged in and when the check throws.
        /// </summary>
        public bool IsUserLoggedIn()
        {
            bool retValue = false;
            try
            {
                retValue = OfficeController.IsUserLogIn();
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return retValue;
        }
    }
}
