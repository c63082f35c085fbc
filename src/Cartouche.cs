/*
 * Spent cartridge that does nothing until Init runs. After that it spins 10 degrees per physics
 * step in a random direction and gets one diagonal kick of 10 to 15 units up and sideways. It is
 * recycled once it drops below y = -10.
 */
using UnityEngine;

public class Cartouche : MonoBehaviour {

	float tiltAroundZ;
	bool finishInit;
	float gravity;
	float spinStep;
	bool isFalling;
	float rangeMove;
	bool isMoveToLeft;
	// Use this for initialization
	public void Init (bool moveToLeft) {
		isMoveToLeft = moveToLeft;
		rangeMove = Random.Range(10f, 15f);
		if(Random.Range(0,2) == 1)
			spinStep = -10;
		else spinStep = 10;
		isFalling = false;
		finishInit = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(finishInit){
			tiltAroundZ += spinStep;
			transform.rotation = Quaternion.Euler(0,0,tiltAroundZ );	
			if(!isFalling){
				if(isMoveToLeft)
					rigidbody2D.velocity += new Vector2(-rangeMove, rangeMove);
				else
					rigidbody2D.velocity += new Vector2(rangeMove, rangeMove);
				// Setting isFalling here makes the kick a single impulse instead of one added on
				// every step.
				isFalling = true;
				}
			}
		if(isFalling){
			if(transform.position.y < -10)
				this.Recycle();
			}
	}
}
