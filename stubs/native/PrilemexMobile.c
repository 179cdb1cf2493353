/* Stand-in for libPrilemexMobile.so (a native plugin of the game client on Android): the functions the
 * C# scripts DllImport from "PrilemexMobile". Built by src/Assembly-CSharp.csproj (gcc) into the output
 * folder.
 * - Coroutine actions are native work items that the stand-in never creates: a step reports the action
 *   finished, deleting one does nothing.
 * - showQuitTips (the platform's quit dialog): counted (standin_quit_tips_shown, for tests), nothing shown.
 */
#define EXPORT __attribute__((visibility("default")))

/* C# bool is marshalled as a 4-byte BOOL */
typedef int BOOL;

static int g_quit_tips_shown = 0;

EXPORT BOOL exp_RunCoroutineActionStep(void *pAction)
{
    (void)pAction;
    return 0;
}

EXPORT void exp_DeleteCoroutineAction(void *pAction)
{
    (void)pAction;
}

EXPORT void showQuitTips(void)
{
    g_quit_tips_shown++;
}

/* For tests and the host: how many times the quit dialog was asked for. */
EXPORT int standin_quit_tips_shown(void)
{
    return g_quit_tips_shown;
}
