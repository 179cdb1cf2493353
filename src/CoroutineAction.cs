/*
 * Thin static wrappers over two entry points of the native PrilemexMobile library, each taking an
 * action handle as an IntPtr: one runs a step of the action and returns the native bool, the other
 * deletes the action.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public static class CoroutineAction
{
    private const string IMPORT_NAME = "PrilemexMobile";

    [DllImport        (IMPORT_NAME,EntryPoint = "exp_RunCoroutineActionStep")]
    private static extern bool exp_RunCoroutineActionStep(IntPtr pAction);

    [DllImport        (IMPORT_NAME, EntryPoint = "exp_DeleteCoroutineAction")]
    private static extern void exp_DeleteCoroutineAction(IntPtr pAction);

    public static bool RunCoroutineActionStep(IntPtr pAction)
    {
        return exp_RunCoroutineActionStep(pAction);
    }

    public static void DeleteCoroutineAction(IntPtr pAction)
    {
        exp_DeleteCoroutineAction(pAction);
    }
}
