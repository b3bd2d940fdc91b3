/*
 * Keeps achievement progress in a static list that Start loads from GameDataManager.
 * UpdateAchievementObjectCounter adds progress to one entry and marks it complete at its limit.
 * UpdateDatabase_Achievements then writes back only the entries flagged as changed. The list is
 * replaced by Start, so counter updates made before Start runs change entries that are then
 * discarded.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;

public class Achievements_Manager : MonoBehaviour {
	/// <summary>
	/// Shared by all instances; entry positions are achievement ids minus one.
	/// </summary>
	private static List<Achievements_Class> mlist_Achievemnts = new List<Achievements_Class>();
	
	void OnEnable () {
	}
	
	void OnDisable () {
	}
	
	// Use this for initialization
	void Start () {
		mlist_Achievemnts = GameDataManager.GetAchievement_List();
	}

	public static void Cloud_AchievementData(){
	}
	
	
	public static void UpdateAchievementObjectCounter(int AchievementId,int Achievement_Increments=1) {
		// Ids are 1-based, so id 3 maps to index 2; an id outside the list throws.
		int achid = AchievementId - 1;
		
		// Completed entries (status 1) and zero or negative increments are ignored.
		if (mlist_Achievemnts[achid].status == 0 && Achievement_Increments > 0) {
			int totalcount = mlist_Achievemnts[achid].totalcount + Achievement_Increments;
			
			int limitcount = mlist_Achievemnts[achid].limitcount;
			
			mlist_Achievemnts[achid].isvaluechanges = true;
			
			// Example: total 8, limit 10, increment 5 gives 13, so status becomes 1 and the total
			// is capped at 10.
			if (totalcount >= limitcount) {
				mlist_Achievemnts[achid].status = 1;			
				mlist_Achievemnts[achid].totalcount = limitcount;
				
				string level_name = "Achievements_id_1_to_10";
				string popup_name = mlist_Achievemnts[achid].goalId +"_Achievements_id_"+mlist_Achievemnts[achid].goalId+ "_"+
					mlist_Achievemnts[achid].desc.Replace(' ', '_');
				
				if(mlist_Achievemnts[achid].goalId > 10) {
					level_name = "Achievements_id_11_to_12";
					popup_name = (mlist_Achievemnts[achid].goalId-10) +"_Achievements_id_"+mlist_Achievemnts[achid].goalId+ "_"+mlist_Achievemnts[achid].desc.Replace(' ', '_');
				}
			}
			else mlist_Achievemnts[achid].totalcount = totalcount;
			
			// Single-step achievements (limit 1) pass 1 with the increment flag false; others pass
			// the real increment.
			if(limitcount!=1)
				set_MyAchievements(achid, Achievement_Increments,true);
			else
				set_MyAchievements(achid,1,false);
		}
	}
	
	public static void UpdateDatabase_Achievements(){
		for(int i=0; i<mlist_Achievemnts.Count;i++){
			if(mlist_Achievemnts[i].isvaluechanges)	{
				GameDataManager.Update_Achievements_TotalCount(mlist_Achievemnts[i].goalId, mlist_Achievemnts[i].status ,mlist_Achievemnts[i].totalcount);
			}
			// Cleared for every entry, so the next call saves only later changes.
			mlist_Achievemnts[i].isvaluechanges = false;			
		}
	}	

	static void set_MyAchievements(int index, int incrmentValue = 1, bool isIncreAchievemnt = true, bool isShowNotification = true) {
	}
}


public class Achievements_Class {
	public int goalId { get; set; }
	public int status { get; set; }
	
	public int status_done { get; set; }

	public int totalcount { get; set; }
	
	public int limitcount { get; set; }
	
	public string marketPlace_id { get; set; }
	
	public string desc { get; set; }
	
	public int rewardtype { get; set; }

	public int rewardvalue { get; set; }

	public bool isvaluechanges { get; set; }
		
	/// <summary>
	/// Defaults to false, so loaded entries are not written back until updated.
	/// </summary>
	public Achievements_Class(int _goalId, int _status, int _totalcount, int _limitcount, string _marketPlace_id, string _desc, int _rewardtype, int _rewardvalue, int _status_done,bool _isvaluechange=false) {
		goalId = _goalId;
		status = _status;
		status_done = _status_done;
		totalcount = _totalcount;
		limitcount = _limitcount;		
		marketPlace_id = _marketPlace_id;
		desc = _desc;
		rewardtype = _rewardtype;
		rewardvalue = _rewardvalue;
		isvaluechanges = _isvaluechange;
	}	
}
