/*
 * Keeps process-wide static state: three counters plus the current mission kind and target kind,
 * readable and writable from any code.
 */
using UnityEngine;
//NONE SHOOT TIMER
//CLEAR BUG STAR
public class MissionData {
	public static int tCount = 0;
	public static int mCount = 0;
	public static int getCount=0;
	public enum MissionType 
	{
		NONE,
		SHOOT,
		TIMER
	}
	public enum TargetType
	{
		CLEAR,
		BUG,
		STAR
	}
	
	public static MissionType m_type 
	{ 
		get; set;
	}
	
	public static TargetType t_type
	{
		get; set;
	}
}
