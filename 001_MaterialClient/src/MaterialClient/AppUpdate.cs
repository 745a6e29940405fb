/*
 * Forwards update requests by string key to the shared invoker: one call starts an update, and the
 * other reports whether one is available.
 */
using MaterialClient;
using MaterialClient.Properties;
using System.IO;

namespace MaterialClient
{
    public class AppUpdate
    {
        public static void StartUpdate()
        {
            ResourceProvider.GetSharedStore().crv(ResourceProvider.GetResourceStream(), "bmLGKYHG\"/", null);
        }

        public static bool CheckUpdate(out string versionNo, ref bool mandateUpgrade)
        {
            object[] args = new object[2];
            args[0] = null;
            args[1] = mandateUpgrade;
            RemoteInvoker invoker = ResourceProvider.GetSharedStore();
            Stream stream = ResourceProvider.GetResourceStream();
            try
            {
                return (bool)invoker.nv(stream, "Ym%,*YHG\"/", args);
            }
            finally
            {
                // Copying back in finally assigns versionNo and mandateUpgrade even when the call
                // throws; versionNo is null if the invoker leaves slot 0 unset.
                versionNo = (string)args[0];
                mandateUpgrade = (bool)args[1];
            }
        }
    }
}
