/*
 * Turns the object to face Movement.side and fires one animator trigger per call, chosen in
 * priority order: wall slide, then airborne jump, then running with a nonzero dir, else idle.
 */
using UnityEngine;

public class AnimControl : MonoBehaviour
{
	private Movement mv;
	private Animator anim;
	private Collision coll;

	void Start()
	{
		mv = GetComponent<Movement>();
		coll = GetComponent<Collision>();
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// Each trigger is set only when layer 0 is not already in that state, so calling this every
	/// frame does not keep re-firing it.
	/// </summary>
	public void Animate(int dir)
	{
		if (mv.side == 1)
		{
			mv.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		else
		{
			mv.transform.localEulerAngles = new Vector3(0, 180, 0);
		}

		if (mv.wallSlide)
		{
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Slide"))
			{
				anim.SetTrigger("Slide");
			}
		}else if (!coll.onGround){
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Jump"))
			{
				anim.SetTrigger("Jump");
			}
		}else if(dir!=0 && coll.onGround){
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
			{
				anim.SetTrigger("Run");
			}
		}
		else
		{
			if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				anim.SetTrigger("Idle");
			}
		}
	}
}
