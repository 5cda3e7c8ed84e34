// Stand-in for the Mecanim sample's Locomotion helper: passes speed and direction to the Animator's "Speed" and "Direction" floats.
using UnityEngine;

public class Locomotion
{
	readonly Animator animator;

	public Locomotion(Animator animator)
	{
		this.animator = animator;
	}

	public void Do(float speed, float direction)
	{
		if (animator == null) return;
		animator.SetFloat("Speed", speed);
		animator.SetFloat("Direction", direction);
	}
}
