using UnityEngine;
using Xunit;
public class LevelDebugTmp
{
    [Fact]
    public void Dbg()
    {
        TestGame.Start();
        LevelPlay.Start("Boss001");
        EnemyFollower boss = TestGame.Get<EnemyFollower>("Boss");
        LevelPlay.Walk(10);
        for (int i = 0; i < 10; i++) { System.Console.WriteLine("DBG p " + LevelPlay.PlayerPosition + " b " + boss.transform.position + " chasing " + boss.IsChasing + " agent " + boss.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled + " st " + GameManager.Instance.GameState + " ts " + Time.timeScale + " sp " + boss.GetSpeed()); GameHost.Wait(1f); }
    }
}
