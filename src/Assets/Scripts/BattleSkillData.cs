/*
 * Keeps a fixed seven-slot table of skill name, two text lines and SP cost, filled by
 * LoadSkillData from bsFileReader resources; the getters index it with no range check. Slots 0 to
 * 5 come from files skill0 to skill5, and the last slot holds a skill picked by the saved JOB id.
 */
using UnityEngine;

public static class BattleSkillData
{
	public const int SKILLDATA_MAX=7;

	private class SkillData{
		public string name;
		public string[] text = new string[2];
		public int sp;
		public SkillData(){
		}
	}

	private static SkillData[] data = new SkillData[SKILLDATA_MAX];

	public static string GetName(int id){
		return data [id].name;
	}
	public static string GetText(int id, int index){
		return data [id].text [index];
	}
	public static int GetCostSP(int id){
		return data [id].sp;
	}
	public static void LoadSkillData(){
		bsFileReader reader = new bsFileReader ();
		// Stops one short of the end, leaving the last slot for the job skill below; a missing
		// file leaves its slot with a null name and zero SP.
		for(int i=0;i<data.Length-1;i++){
			reader = new bsFileReader ();
			data [i] = new SkillData();
			if (!reader.LoadFile ("Battle/SkillData/skill" + i)) {
				continue;
			}
			data [i].name = reader.ReadString ();
			for (int j=0;j<2;j++) {
					data [i].text [j] = reader.ReadString ();
			}
			data [i].sp = reader.ReadInt ();

		}
        int jobId = PlayerPrefs.GetInt ("JOB");
        if (jobId == ConstUtil.Job_Adventure || jobId == ConstUtil.JOB_Thief)
        {
            //ファイター、スカウトの時は何もしない
        }
        else {

            reader = new bsFileReader();
            int skillID = data.Length - 1;
            data[skillID] = new SkillData();
            // Job file numbers are offset by 5, so jobId 3 loads skill8. For the two excluded
            // jobs, the last slot is not assigned here.
            if (reader.LoadFile("Battle/SkillData/skill" + (jobId + 5)))
            {
                data[skillID].name = reader.ReadString();
                for (int j = 0; j < 2; j++)
                {
                    data[skillID].text[j] = reader.ReadString();
                }
                data[skillID].sp = reader.ReadInt();
            }

        }

		reader.Close ();

	}
}
