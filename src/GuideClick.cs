/*
 * A tutorial prompt run from Update in three steps. When the player comes within 3 units of their
 * target, it pauses the game and shows obj. Once UIManager.selectPlayerTarget is set, it hides
 * obj, resumes the game and marks guide[0]. Three seconds later it destroys its own GameObject and
 * sets NPCManager.guideState to 1.
 */
using UnityEngine;

public class GuideClick : MonoBehaviour
{
    public GameObject obj;
    float t;
    /// <summary>
    /// 0 means waiting for the player to get close, 1 means the prompt is showing and 2 means the
    /// countdown before removal.
    /// </summary>
    int state;
    // Use this for initialization
    void Start()
    {
        obj.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 0)
        {
            if (PlayerManager.playerTarget && Vector3.Distance(PlayerManager.playerTarget.position, PlayerManager.playerTransform.position) < 3)
            {
                UIManager.gameState = UIManager.GameState.Pause;                    //游戏暂停
                Time.timeScale = 0f;
                obj.SetActiveRecursively(true);
                state = 1;
            }
        }
        else if (state == 1)
        {
            if (UIManager.selectPlayerTarget)
            {
                state = 2;
                obj.SetActiveRecursively(false);
                UIManager.gameState = UIManager.GameState.run;                    //游戏开始
                Time.timeScale = 1f;
                NPCManager.guide[0] = 1;          //第一次维修坦克已不需要维修
            }
        }
        else if (state == 2)
        {
            // The timeScale was set back to 1 on entering this state, so t counts game seconds at
            // normal speed.
            t += Time.deltaTime;
            if (t > 3)
            {
                Destroy(gameObject);          //脚本作用只有弹出修理坦克的指引，之后才销毁该脚本
                NPCManager.guideState = 1;           //弹出第一次开始游戏坦克射击的指引
            }
        }
    }
}
