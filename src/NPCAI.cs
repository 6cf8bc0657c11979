/*
 * Each frame, picks a movement mode from the NPC's distance and five blocked-side flags, then
 * turns about the vertical axis toward the chosen point and moves forward. A reset that repeats
 * every second clears the flags and goes back to chasing, so a sidestep or stop lasts only until
 * the next reset unless it is chosen again.
 */
using UnityEngine;

/// <summary>
/// Steers toward the player, or sideways toward target[0]/target[1] when direction flags report
/// blocked sides; only runs while the game state is run.
/// </summary>
public class NPCAI : MonoBehaviour {
	
	public float moveSpeed = 2;
	[HideInInspector]
	public bool[] direction = new bool[5];

	public NPC npc;
	private string npcMovement;
	public Transform[] target;
	
	private Transform _thisTransform;
	
	void Start () {
		
		_thisTransform = transform;
		
	}
	
	private Quaternion rotate;
	void Update () {
		
		if (UIManager.gameState != UIManager.GameState.run) return;
		
		ChangeDirection();
		// "Stop" has no case, so in that mode the NPC neither turns nor moves.
		switch(npcMovement){
		case "FM":
			if(PlayerManager.playerTransform != null)
			{
				rotate = Quaternion.LookRotation(PlayerManager.playerTransform.position - _thisTransform.position);
				// Only the yaw of the look rotation is kept, so the NPC stays upright; at 60 fps
				// the factor deltaTime*2 closes about 0.033 of the remaining angle each frame.
				_thisTransform.rotation = Quaternion.Slerp(	_thisTransform.rotation, Quaternion.Euler(0,rotate.eulerAngles.y,0), Time.deltaTime*2);
				// Translate works in local space by default, so the NPC moves along its current
				// facing, not straight at the target.
				_thisTransform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
			}
			break;
		case "LF":
			rotate = Quaternion.LookRotation(target[0].position - _thisTransform.position);
			_thisTransform.rotation = Quaternion.Slerp(	_thisTransform.rotation, Quaternion.Euler(0,rotate.eulerAngles.y,0), Time.deltaTime*2);
			_thisTransform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
			break;
		case "RF":
			rotate = Quaternion.LookRotation(target[1].position - _thisTransform.position);
			_thisTransform.rotation = Quaternion.Slerp(	_thisTransform.rotation, Quaternion.Euler(0,rotate.eulerAngles.y,0), Time.deltaTime*2);
			_thisTransform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
			break;
		}
	}
	
	void OnEnable(){
		npcMovement = "FM";
		// The reset runs at once and then every second until OnDisable cancels it.
		InvokeRepeating("ResetDirection", 0, 1f);
	}
	
	void OnDisable(){
		CancelInvoke("ResetDirection");
		// Clears the flags so a re-enabled NPC starts out chasing.
		ResetDirection();
	}
	
	void ResetDirection(){
		npcMovement = "FM";
		for(int i =0; i < direction.Length; i++){
			direction[i] = false;
		}
	}
	
	
	/// <summary>
	/// The mode changes only when a condition holds, so with no flags set outside stopDistance the
	/// last mode is kept. For example, with flags 0 and 1 set and 2, 3 and 4 clear, left is refused
	/// because flag 1 is set, and right is taken because flags 4 and 2 are clear, giving RF.
	/// </summary>
	void ChangeDirection() {
		
		if(npc.npcDis <= npc.stopDistance){
			npcMovement = "Stop";
		}else if(direction[0]){
			if(!direction[3] && !direction[1] ){
				npcMovement = "LF";
			}else if( !direction[4] && !direction[2] ){
				npcMovement = "RF";
			}else{
				npcMovement = "Stop";
			}
		}else if(direction[1]){
			npcMovement = "RF";
		}else if(direction[2]){
			npcMovement = "LF";
		}else if(direction[3]){
			npcMovement = "RF";
		}else if(direction[4]){
			npcMovement = "LF";
		}
		
	}
	
}
