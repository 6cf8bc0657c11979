/*
 * Starts the UMeng bridge when the scene starts and then reports a resume; Init must run first
 * because onResume uses the objects it creates.
 */
using UnityEngine;

public class SDKInit : MonoBehaviour
{
    public static int UseCoinMagnetNum = 0, UseBombNum = 0,
        UseSkillNum = 0, UseGodNum = 0,
        UseResurrectionNum = 0;

    // Use this for initialization
    void Start()
    {
        UMengSdk.Init();
        UMengSdk.onResume();
    }
}
