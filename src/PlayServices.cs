/*
 * Signs the player into the native game services. The static coroutine checks that the services
 * are available, waits two seconds, starts authentication and logs the result from the callback.
 */
using UnityEngine;
using VoxelBusters.NativePlugins.LocalUser;
using VoxelBusters.Utility;
using System.Collections;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;

public class PlayServices : MonoBehaviour
{
    
    public static IEnumerator PlayServicesLogin()
    {
        if (NPBinding.GameServices.IsAvailable())
        {
            yield return new WaitForSeconds(2);
            NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("Sign-In Successfully");
                    Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());

                }
                else
                {
                    Debug.Log("Sign-In Failed with error " + _error);
                }
            });

        }
        // The coroutine does not wait for the callback, so it can end before sign-in finishes.
        // When services are unavailable it ends after one frame.
        yield return null;
    }
}
