/*
 * Builds Lua tables that map enum member names to their integer values and installs them where
 * scripts look them up. Register makes one Reg call per enum. Reg picks the placement from its
 * outer argument and from what already exists among the Lua globals: the mtX method table of a
 * bound class, a namespace table it creates on first use and reuses afterwards, or a plain global.
 * Each Reg call leaves the Lua stack as it found it.
 */
using System;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// Enum tables for scripts: the bindings pass enums as plain integers, so each enum that a bound
    /// member takes or returns gets a table name -> value. Top-level enums become globals (KeyCode.A);
    /// enums nested in a bound class go into its method table mtX, so they read as UIWidget.Pivot.Center;
    /// enums of another namespace go into a global table of that name (AnimationOrTween.Direction), and
    /// enums nested in a class without binding become a global Outer_Name (UIDrawCall_Clipping).
    /// Runs last in Lua_Register.Register, after every mtX exists.
    /// </summary>
    public class LuaEnum
    {
        /// <summary>
        /// When the enum goes into a container, that container is left at -1 before the enum table
        /// is built, so the final lua_setfield(L, -2, name) stores into it and the following pop
        /// removes it.
        /// </summary>
        static void Reg(IntPtr L, string outer, string name, Type t)
        {
            if (outer != null)
            {
                // For outer UIWidget this fetches mtUIWidget; when it exists it simply stays on
                // the stack as the container, and the enum lands at mtUIWidget.Pivot.
                LuaDLL.lua_getglobal(L, "mt" + outer);
                if (LuaDLL.lua_isnil(L, -1))
                {
                    LuaDLL.lua_pop(L, 1);
                    // Only a missing method table reaches here; IsNested separates a type nested
                    // in an unbound class from a type in a namespace, since the outer string alone
                    // does not say which.
                    if (t.IsNested)
                    {
                        // nested in a class without binding: a global Outer_Name (a global named
                        // like the class would become the metatable of its pushed objects)
                        outer = null;
                        // The prefix comes from t.DeclaringType.Name, not from outer; outer is set
                        // to null so the table built below goes to lua_setglobal instead of into a
                        // container.
                        name = t.DeclaringType.Name + "_" + name;
                    }
                    else
                    {
                        // For a namespace such as AnimationOrTween, the first of its enums creates
                        // the global and leaves a copy on the stack; the next three calls find
                        // that table and add to it, so all four share one table.
                        LuaDLL.lua_getglobal(L, outer);
                        if (LuaDLL.lua_isnil(L, -1))
                        {
                            LuaDLL.lua_pop(L, 1);
                            LuaDLL.lua_newtable(L);
                            // The duplicate lets lua_setglobal consume one reference while the
                            // other stays at -1 as the container.
                            LuaDLL.lua_pushvalue(L, -1);
                            LuaDLL.lua_setglobal(L, outer);
                        }
                    }
                }
            }
            LuaDLL.lua_newtable(L);
            // Enum.GetValues and Enum.GetNames list members in the same order, so index i pairs
            // each name with its own value; members that share a value each still get their own
            // key.
            Array values = Enum.GetValues(t);
            string[] names = Enum.GetNames(t);
            for (int i = 0; i < names.Length; i++)
            {
                // Convert.ToInt64 widens from whatever integral type the enum is based on, so
                // byte-, short- and int-based enums all go through one push; scripts hold plain
                // integers, which the bindings cast back to the enum type.
                LuaDLL.lua_pushinteger(L, Convert.ToInt64(values.GetValue(i)));
                LuaDLL.lua_setfield(L, -2, names[i]);
            }
            // outer is still non-null only when a method table or namespace table sits under the
            // enum table.
            if (outer != null)
            {
                LuaDLL.lua_setfield(L, -2, name);
                LuaDLL.lua_pop(L, 1);
            }
            else
            {
                // Top-level enums replace any global of the same name; KeyCode, for instance,
                // becomes a global table keyed by the KeyCode member names.
                LuaDLL.lua_setglobal(L, name);
            }
        }

        /// <summary>
        /// The calls are independent except that the first one for a namespace without a method
        /// table creates the table that later calls for that namespace reuse.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // Top-level enums pass outer as null and go straight to building the table and setting
            // a global.
            Reg(L, null, "AnimationBlendMode", typeof(AnimationBlendMode));
            Reg(L, null, "AnimationCullingType", typeof(AnimationCullingType));
            Reg(L, "AnimationOrTween", "Direction", typeof(AnimationOrTween.Direction));
            Reg(L, "AnimationOrTween", "DisableCondition", typeof(AnimationOrTween.DisableCondition));
            Reg(L, "AnimationOrTween", "EnableCondition", typeof(AnimationOrTween.EnableCondition));
            Reg(L, "AnimationOrTween", "Trigger", typeof(AnimationOrTween.Trigger));
            Reg(L, null, "AnimatorCullingMode", typeof(AnimatorCullingMode));
            Reg(L, null, "AnimatorUpdateMode", typeof(AnimatorUpdateMode));
            Reg(L, null, "AnisotropicFiltering", typeof(AnisotropicFiltering));
            Reg(L, null, "AudioRolloffMode", typeof(AudioRolloffMode));
            Reg(L, null, "BehaviorSubType", typeof(BehaviorSubType));
            Reg(L, null, "BehaviorType", typeof(BehaviorType));
            Reg(L, null, "BlendWeights", typeof(BlendWeights));
            Reg(L, null, "CameraClearFlags", typeof(CameraClearFlags));
            Reg(L, "CGLuaDrama", "QTE_TYPE", typeof(CGLuaDrama.QTE_TYPE));
            Reg(L, "CGLuaEventPlayAni", "ANIMATIONMODE", typeof(CGLuaEventPlayAni.ANIMATIONMODE));
            Reg(L, "CGLuaEventPlayOther", "EVENTTYPE", typeof(CGLuaEventPlayOther.EVENTTYPE));
            Reg(L, null, "CollisionDetectionMode", typeof(CollisionDetectionMode));
            Reg(L, null, "ColorSpace", typeof(ColorSpace));
            Reg(L, null, "DepthTextureMode", typeof(DepthTextureMode));
            Reg(L, null, "DeviceOrientation", typeof(DeviceOrientation));
            Reg(L, null, "DeviceType", typeof(DeviceType));
            Reg(L, null, "e_ChangeSelfPos_Type", typeof(e_ChangeSelfPos_Type));
            Reg(L, null, "e_Ctrl_Arg", typeof(e_Ctrl_Arg));
            Reg(L, null, "e_Ctrl_Type", typeof(e_Ctrl_Type));
            Reg(L, null, "e_Perform_Type", typeof(e_Perform_Type));
            Reg(L, null, "e_Perform_Type2", typeof(e_Perform_Type2));
            Reg(L, null, "e_Skill_Type", typeof(e_Skill_Type));
            Reg(L, null, "e_SkillClass", typeof(e_SkillClass));
            Reg(L, null, "e_SkillGfxAutoPosRot", typeof(e_SkillGfxAutoPosRot));
            Reg(L, null, "e_SkillMoveJumpInfo_Type", typeof(e_SkillMoveJumpInfo_Type));
            Reg(L, null, "e_SkillTarget_Type", typeof(e_SkillTarget_Type));
            Reg(L, null, "e_SkillTimeType", typeof(e_SkillTimeType));
            Reg(L, null, "EXP_ATTACK_TYPE", typeof(EXP_ATTACK_TYPE));
            Reg(L, null, "FilterMode", typeof(FilterMode));
            Reg(L, null, "FlyUpDown", typeof(FlyUpDown));
            Reg(L, null, "FogMode", typeof(FogMode));
            Reg(L, null, "FontStyle", typeof(FontStyle));
            Reg(L, null, "ForceMode", typeof(ForceMode));
            Reg(L, null, "GESTURE_STATE", typeof(GESTURE_STATE));
            // HideFlags is a flags enum, but only its named members get keys, so a combined value
            // has no name of its own in the table.
            Reg(L, null, "HideFlags", typeof(HideFlags));
            Reg(L, null, "IMECompositionMode", typeof(IMECompositionMode));
            Reg(L, null, "KeyCode", typeof(KeyCode));
            Reg(L, null, "LightRenderMode", typeof(LightRenderMode));
            Reg(L, null, "LightShadows", typeof(LightShadows));
            Reg(L, null, "LightType", typeof(LightType));
            Reg(L, null, "MeshTopology", typeof(MeshTopology));
            Reg(L, null, "NetworkReachability", typeof(NetworkReachability));
            Reg(L, "NGUIHTML", "AutoScrollType", typeof(NGUIHTML.AutoScrollType));
            Reg(L, "NGUIText", "Alignment", typeof(NGUIText.Alignment));
            Reg(L, "NGUIText", "SymbolStyle", typeof(NGUIText.SymbolStyle));
            Reg(L, null, "NPOTSupport", typeof(NPOTSupport));
            Reg(L, null, "PlayMode", typeof(PlayMode));
            Reg(L, "PostProcessSetSBW", "DebugPass", typeof(PostProcessSetSBW.DebugPass));
            Reg(L, null, "PrimitiveType", typeof(PrimitiveType));
            Reg(L, "PropertyBinding", "Direction", typeof(PropertyBinding.Direction));
            Reg(L, "PropertyBinding", "UpdateCondition", typeof(PropertyBinding.UpdateCondition));
            Reg(L, null, "QualityLevel", typeof(QualityLevel));
            Reg(L, null, "QueueMode", typeof(QueueMode));
            Reg(L, null, "RenderingPath", typeof(RenderingPath));
            Reg(L, null, "RenderTextureFormat", typeof(RenderTextureFormat));
            Reg(L, null, "RenderTextureReadWrite", typeof(RenderTextureReadWrite));
            Reg(L, null, "RigidbodyConstraints", typeof(RigidbodyConstraints));
            Reg(L, null, "RigidbodyInterpolation", typeof(RigidbodyInterpolation));
            Reg(L, null, "RuntimePlatform", typeof(RuntimePlatform));
            Reg(L, null, "ScreenOrientation", typeof(ScreenOrientation));
            Reg(L, null, "SendMessageOptions", typeof(SendMessageOptions));
            Reg(L, null, "ShadowProjection", typeof(ShadowProjection));
            Reg(L, null, "SkinQuality", typeof(SkinQuality));
            Reg(L, null, "Space", typeof(Space));
            Reg(L, null, "SystemLanguage", typeof(SystemLanguage));
            Reg(L, null, "TerrainRenderFlags", typeof(TerrainRenderFlags));
            Reg(L, null, "TextAlignment", typeof(TextAlignment));
            Reg(L, null, "TextAnchor", typeof(TextAnchor));
            Reg(L, null, "TextureFormat", typeof(TextureFormat));
            Reg(L, null, "TextureWrapMode", typeof(TextureWrapMode));
            Reg(L, null, "ThreadPriority", typeof(ThreadPriority));
            Reg(L, null, "TransparencySortMode", typeof(TransparencySortMode));
            Reg(L, "UIAnchor", "Side", typeof(UIAnchor.Side));
            Reg(L, "UIBasicSprite", "AdvancedType", typeof(UIBasicSprite.AdvancedType));
            Reg(L, "UIBasicSprite", "FillDirection", typeof(UIBasicSprite.FillDirection));
            Reg(L, "UIBasicSprite", "Flip", typeof(UIBasicSprite.Flip));
            Reg(L, "UIBasicSprite", "Type", typeof(UIBasicSprite.Type));
            Reg(L, "UIButtonColor", "State", typeof(UIButtonColor.State));
            Reg(L, "UIButtonMessage", "Trigger", typeof(UIButtonMessage.Trigger));
            Reg(L, "UICamera", "ControlScheme", typeof(UICamera.ControlScheme));
            Reg(L, "UICamera", "EventType", typeof(UICamera.EventType));
            Reg(L, "UIDragDropItem", "Restriction", typeof(UIDragDropItem.Restriction));
            Reg(L, "UIDragObject", "DragEffect", typeof(UIDragObject.DragEffect));
            Reg(L, "UIDrawCall", "Clipping", typeof(UIDrawCall.Clipping));
            Reg(L, "UIGrid", "Arrangement", typeof(UIGrid.Arrangement));
            Reg(L, "UIGrid", "Sorting", typeof(UIGrid.Sorting));
            Reg(L, "UIInput", "InputType", typeof(UIInput.InputType));
            Reg(L, "UIInput", "KeyboardType", typeof(UIInput.KeyboardType));
            Reg(L, "UIInput", "Validation", typeof(UIInput.Validation));
            Reg(L, "UIKeyBinding", "Action", typeof(UIKeyBinding.Action));
            Reg(L, "UIKeyBinding", "Modifier", typeof(UIKeyBinding.Modifier));
            Reg(L, "UILabel", "Crispness", typeof(UILabel.Crispness));
            Reg(L, "UILabel", "Effect", typeof(UILabel.Effect));
            Reg(L, "UILabel", "Overflow", typeof(UILabel.Overflow));
            Reg(L, "UIList", "Direction", typeof(UIList.Direction));
            Reg(L, "UIPanel", "RenderQueue", typeof(UIPanel.RenderQueue));
            Reg(L, "UIPlaySound", "Trigger", typeof(UIPlaySound.Trigger));
            Reg(L, "UIPopupList", "Position", typeof(UIPopupList.Position));
            Reg(L, "UIProgressBar", "FillDirection", typeof(UIProgressBar.FillDirection));
            Reg(L, "UIRect", "AnchorUpdate", typeof(UIRect.AnchorUpdate));
            Reg(L, "UIRoot", "Scaling", typeof(UIRoot.Scaling));
            Reg(L, "UIScrollView", "DragEffect", typeof(UIScrollView.DragEffect));
            Reg(L, "UIScrollView", "Movement", typeof(UIScrollView.Movement));
            Reg(L, "UIScrollView", "ShowCondition", typeof(UIScrollView.ShowCondition));
            Reg(L, "UIStretch", "Style", typeof(UIStretch.Style));
            Reg(L, "UITable", "Direction", typeof(UITable.Direction));
            Reg(L, "UITable", "Sorting", typeof(UITable.Sorting));
            Reg(L, "UITextList", "Style", typeof(UITextList.Style));
            Reg(L, "UITweener", "Method", typeof(UITweener.Method));
            Reg(L, "UITweener", "Style", typeof(UITweener.Style));
            Reg(L, "UIWidget", "KeepAspectRatio", typeof(UIWidget.KeepAspectRatio));
            Reg(L, "UIWidget", "Pivot", typeof(UIWidget.Pivot));
            // The C# type sits under WDE while outer is WEventMove; placement uses only outer and
            // the type's nesting, never the namespace.
            Reg(L, "WEventMove", "DIRTIONTYPE", typeof(WDE.WEventMove.DIRTIONTYPE));
            Reg(L, "WEventMove", "DRIVERTYPE", typeof(WDE.WEventMove.DRIVERTYPE));
            Reg(L, null, "WrapMode", typeof(WrapMode));
        }
    }
}
