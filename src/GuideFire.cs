/*
 * Shows the firing-tutorial overlays after a short delay and then pauses the game. UpgradeButton
 * reacts only to an object named "UpgradeButton1". It raises the current tank's weapon level by 3,
 * refreshes menu 10, destroys this guide and sets NPCManager.guideState to 3.
 */
using UnityEngine;
using System.Collections;

public class GuideFire : MonoBehaviour
{
    public GameObject[] obj;
    // Use this for initialization
    IEnumerator Start()
    {
        Time.timeScale = 1f; 
        // Only elements 0 and 1 of obj are used, so the array needs at least two entries.
        for (int i = 0; i < 2; i++)
            obj[i].SetActiveRecursively(false);
        // The wait must come before timeScale is set to 0, because WaitForSeconds uses scaled time
        // and would not finish while the game is paused.
        yield return new WaitForSeconds(0.8f);
        for(int i=0;i<2;i++)
            obj[i].SetActiveRecursively(true);
        Time.timeScale = 0f; 
    }
    void UpgradeButton(GameObject obj) {
        switch (obj.name)
        {
            case "UpgradeButton1":
                PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel += 3;//武器等级加3级
                UIManager.UIManagerScript.currentMenu[10].menu.gameObject.SendMessage("ChangeLevel");//改变武器 炮弹 爆炸等的攻击力范围，一次只能变这么多
                UIManager.UIManagerScript.currentMenu[10].menu.gameObject.SendMessage("ChangeSprite");
                Destroy(gameObject);
                NPCManager.guideState = 3;//升级武器的强化按钮已被点击，弹出升级武器的的提示
                NPCManager.guide[2] = 1;
                break;
        }
    }
}
