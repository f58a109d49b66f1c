/*
 * Base for the team controllers: the constructor looks up one team's four rods by tag (goalie,
 * defence, midfield and forwards as rod1 to rod4), caches each rod's ClassicRodMover, sets whether
 * the rods take stick control and resets both speed scales to 1. ProcessInput does nothing here;
 * subclasses override it to drive the cached movers, relying on the rod fields being filled once
 * this constructor returns.
 */
using UnityEngine;

public class ControlInputter
{
	protected ClassicRodMover rod1mover;
	protected ClassicRodMover rod2mover;
	protected ClassicRodMover rod3mover;
	protected ClassicRodMover rod4mover;

	protected GameObject rod1;
	protected GameObject rod2;
	protected GameObject rod3;
	protected GameObject rod4;

	/// <summary>
	/// True for red; subclasses use it to mirror positions and commands into the team's own frame.
	/// </summary>
	protected bool isRedTeam;
	public ControlInputter(bool isRed, bool controlledByStick)
	{
		isRedTeam = isRed;
		if(isRed)
		{
			rod1 = GameObject.FindWithTag("RedGoalieRod");
			rod2 = GameObject.FindWithTag("RedDefenceRod");
			rod3 = GameObject.FindWithTag("RedMidfieldRod");
			rod4 = GameObject.FindWithTag("RedForwardsRod");
		}
		else
		{
			rod1 = GameObject.FindWithTag("BlueGoalieRod");
			rod2 = GameObject.FindWithTag("BlueDefenceRod");
			rod3 = GameObject.FindWithTag("BlueMidfieldRod");
			rod4 = GameObject.FindWithTag("BlueForwardsRod");
		}

		rod1mover = rod1.GetComponent<ClassicRodMover>();
		rod2mover = rod2.GetComponent<ClassicRodMover>();
		rod3mover = rod3.GetComponent<ClassicRodMover>();
		rod4mover = rod4.GetComponent<ClassicRodMover>();
		
		
		rod1mover.StickControlled = controlledByStick;
		rod2mover.StickControlled = controlledByStick;
		rod3mover.StickControlled = controlledByStick;
		rod4mover.StickControlled = controlledByStick;
		
		// Both speed scales start at 1 here; several subclasses later replace them with random
		// values on each decision.
		rod1mover.SetMoveSpeedScale(1f);
		rod2mover.SetMoveSpeedScale(1f);
		rod3mover.SetMoveSpeedScale(1f);
		rod4mover.SetMoveSpeedScale(1f);
		
		rod1mover.SetRotateSpeedScale(1f);
		rod2mover.SetRotateSpeedScale(1f);
		rod3mover.SetRotateSpeedScale(1f);
		rod4mover.SetRotateSpeedScale(1f);
	}

	/// <summary>
	/// No-op; subclasses override it to issue commands from the elapsed time passed in.
	/// </summary>
	public virtual void ProcessInput(float deltaTime){ }
}
