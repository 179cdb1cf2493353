/*
 * Shared string names for shader properties, shader keywords and shader-name fragments, read by
 * the material-changing, flash and reflection components.
 */
using UnityEngine;

public static class MatParams
{	
	//////////////////////////////////////////////////////	
	public static readonly string flashKw = "Flash";
	public static readonly string flashCol = "_FlashCol";
	public static readonly string flashPower = "_FlashPower";
	
	//////////////////////////////////////////////////////	
	public static readonly string changeColOneAreaShader = "1Area";
	public static readonly string changeColTwoAreaShader = "2Area";
	
	public static readonly string changeColTex = "_IlmTex";
	public static readonly string changeCol1_1 = "_FashionCol1_1";
	public static readonly string changeCol2_1 = "_FashionCol2_1";
	
	/// <summary>
	/// Indexed by the ChangeColArea value passed to SetMatKw: 0 (None) enables "Layer3", 1
	/// (OneArea) "Layer1", 2 (TwoArea) "Layer2"; reordering the array changes which keyword each
	/// area gets.
	/// </summary>
	public static readonly string[] changeColAreaKws = new string[]{"Layer3", "Layer1", "Layer2"};

	//////////////////////////////////////////////////////	
	public static readonly string mainTex = "_MainTex";
	public static readonly string dissolveAmount = "_DissolveAmount";
	
	//////////////////////////////////////////////////////	
	public static readonly string[] rtReflKws = new string[]{"Scheme3", "RTRefl"};
	public static readonly string rtReflTex = "_RTReflTex";

    ////////////////////////////////////////////////////// 
    public static readonly string rbTex1 = "_RainbowTex1";
    public static readonly string rbTex2 = "_RainbowTex2";
	public static readonly string rSpeed = "_RSpeed";
	
	//////////////////////////////////////////////////////	
	public static readonly string[] sunShaft = new string[]{"Scheme1", "Scheme2"};

	//////////////////////////////////////////////////////	
	public static readonly string[] fly = new string[]{"Layer1", "Layer2"};
	
	//////////////////////////////////////////////////////	
	public static readonly string[] cc = new string[]{"Regular", "Manual"};
}
