/*
 * Calls the Lua function Begin of the AutoTest table once: on its first pass the coroutine sets
 * the flag, makes the call and breaks out before any yield, so the call happens during
 * StartCoroutine itself.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;
using System.Collections.Generic;
using Shared.Utility;

public class AutoTestMgr : LuaASingleton<AutoTestMgr>
{
    private bool isRuned = false;
    public void Run()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
        StartCoroutine(TestLogic());
    }

    private IEnumerator TestLogic()
    {
        while (true)
        {
            Debug.Log("AutoTestMgr::TestLogic");

            // Only a later Run on the same instance lands here, because the flag is already set;
            // that coroutine logs every 30 seconds and never calls Begin again.
            if (isRuned)
            {
                yield return new WaitForSeconds(30.0f);
            }
            else
            {
                isRuned = true;
                LuaTable table = AppFacade.Instance.GetLuaState().GetMetaTab("AutoTest");
                LuaFunction func = (LuaFunction)table.GetLuaFunction("Begin");
                func.Call();
                break;
            }
        }
    }
}
