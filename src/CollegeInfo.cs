/*
 * Holds one college row, an ID with name strings and a float salary range; Clone returns a new
 * object carrying the same six field values.
 */
using UnityEngine;

[System.Serializable]
public class CollegeInfo
{	
	public int ID;
	public string Name;
	public string IconName;
	public string FullName;
	public float SalaryBuffMin;
	public float SalaryBuffMax;
	
    public CollegeInfo Clone()
    {
        return new CollegeInfo
        {
            ID = ID,
            Name = Name,
            IconName = IconName,
            FullName = FullName,
            SalaryBuffMin = SalaryBuffMin,
            SalaryBuffMax = SalaryBuffMax,
        };
    }
}
