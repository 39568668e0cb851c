/*
 * Selects the step layout for one stage by pointing its static fields at the GmStage0 to GmStage7
 * tables; GmMng.OnEnable calls Init before reading Bar and the three level tables.
 */
using UnityEngine;

public class  GmStageData : MonoBehaviour {

	/// <summary>
	/// Length in bars; GmMng derives its final step count as Bar*8-1.
	/// </summary>
	public static int Bar;
	/// <summary>
	/// Each entry has two columns: column 0 the horizontal offset, column 1 the row.
	/// </summary>
	public static int[,] Easy;
	public static int[,] Normal;
	public static int[,] Hard;
		
	/// <summary>
	/// Only stage numbers 0 to 7 set values; any other number leaves the previous selection, or
	/// null tables and Bar 0 if none was made.
	/// </summary>
	public static void Init (int Stage) {

		// 各ステージ番号に合わせて値を取得
		if(Stage == 0){
			Bar    = GmStage0.Bar;
			Easy   = GmStage0.Easy;
			Normal = GmStage0.Normal;
			Hard   = GmStage0.Hard;
		} 
		
		if(Stage == 1){
			Bar    = GmStage1.Bar;
			Easy   = GmStage1.Easy;
			Normal = GmStage1.Normal;
			Hard   = GmStage1.Hard;
		} 

		if(Stage == 2){
			Bar    = GmStage2.Bar;
			Easy   = GmStage2.Easy;
			Normal = GmStage2.Normal;
			Hard   = GmStage2.Hard;
		} 

		if(Stage == 3){
			Bar    = GmStage3.Bar;
			Easy   = GmStage3.Easy;
			Normal = GmStage3.Normal;
			Hard   = GmStage3.Hard;
		} 

		if(Stage == 4){
			Bar    = GmStage4.Bar;
			Easy   = GmStage4.Easy;
			Normal = GmStage4.Normal;
			Hard   = GmStage4.Hard;
		} 

		if(Stage == 5){
			Bar    = GmStage5.Bar;
			Easy   = GmStage5.Easy;
			Normal = GmStage5.Normal;
			Hard   = GmStage5.Hard;
		} 

		if(Stage == 6){
			Bar    = GmStage6.Bar;
			Easy   = GmStage6.Easy;
			Normal = GmStage6.Normal;
			Hard   = GmStage6.Hard;
		} 

		if(Stage == 7){
			Bar    = GmStage7.Bar;
			Easy   = GmStage7.Easy;
			Normal = GmStage7.Normal;
			Hard   = GmStage7.Hard;
		} 

	}
}
