/*
 * Picks a random tip from the general list, adding the dash tips to the pool once SaveData reports
 * a completed dash level; the pool is rebuilt on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tips : MonoBehaviour 
{
    public static string[] TipList =
    { 
        "完成任意购买即可移除广告！", 
        "完成任务来获得星星。", 
        "试试新的角色！", 
        "点得快 -> 走得快",
        "点击跳过开场动画。",
        "收集糖，棒棒的！",
        "希望你玩得愉快。:)",
        "慢慢来，（一般）木得冲刺"
    };

    public static string[] TipDash =
    { 
        "通过滑击来冲刺！",   
        "冲刺次数有限？",           
        "有些地方只能通过冲刺才能达到。",   
        "用冲刺打破障碍！",
    };

    public static string GetRandomTip () 
    {
        List<string> tipList = new List<string>();

        for (int i = 0; i < TipList.Length; i++) 
        {
            tipList.Add(TipList[i]);
        }

        if (SaveData.HasDashLevelCompleted()) 
        {
            for (int i = 0; i < TipDash.Length; i++)
            {
                tipList.Add(TipDash[i]);
            }
        }

        // The integer Random.Range excludes its upper bound, so with 8 tips r is 0–7 and always a
        // valid index.
        int r = UnityEngine.Random.Range(0, tipList.Count);
        return tipList[r];
    }
}
