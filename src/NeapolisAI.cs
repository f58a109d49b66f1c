/*
 * Ball-tracking variant of ThebesAI that keeps the inherited rotation logic but replaces both
 * translation axes. The constructor records, per rod, the z positions of the team's players in the
 * team's own frame, derives half the average player spacing and a table-width estimate, and finds
 * the ball's Rigidbody. On each translation decision it extrapolates the ball's straight-line path
 * to the chosen rod's x, picks the player nearest that crossing point and slides the rod so that
 * player sits there, plus a side offset and random error.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

public class NeapolisAI : ThebesAI
{

    /// <summary>
    /// Half of the mean spacing between neighbouring players across rods; offsets the target when
    /// the ball moves toward +x.
    /// </summary>
    float halfMeanGapBetweenPlayers;
    /// <summary>
    /// Largest player z plus rod1's maxMove; an intercept outside plus or minus this value is
    /// treated as off the table.
    /// </summary>
    float tableWidthEstimate;
    /// <summary>
    /// Player z positions per rod, in the team frame (negated for red).
    /// </summary>
    List<float> rod1zs = new List<float>();
    List<float> rod2zs = new List<float>();
    List<float> rod3zs = new List<float>();
    List<float> rod4zs = new List<float>();
    /// <summary>
    /// The aiming error on each decision is drawn from plus or minus this value.
    /// </summary>
    protected float zTrackMaxError = 1.5f;
    Rigidbody ballRb;
    public NeapolisAI(bool isRed) : base(isRed)
    {
        string tag = "BluePlayer";
        Regex match = new Regex(@"^BlueGuy");

        if(isRedTeam)
        {
            tag = "RedPlayer";
            match = new Regex(@"^RedGuy");
        }

        GameObject[] playersArray = GameObject.FindGameObjectsWithTag(tag);

        for(int i = 0; i < playersArray.Length; ++i)
        {
            // Only names with the team prefix count, so other objects sharing the tag are skipped.
            if(match.IsMatch(playersArray[i].name))
            {
                // The rod x fields were negated for red in ThebesAI, so they are negated again to
                // compare with world x; Approximately absorbs float noise, and a player whose x
                // matches no rod is ignored.
                if(isRedTeam)
                {
                    if(Mathf.Approximately(playersArray[i].transform.position.x, -rod1x)) rod1zs.Add(playersArray[i].transform.position.z);
	    			if(Mathf.Approximately(playersArray[i].transform.position.x, -rod2x)) rod2zs.Add(playersArray[i].transform.position.z);
	    			if(Mathf.Approximately(playersArray[i].transform.position.x, -rod3x)) rod3zs.Add(playersArray[i].transform.position.z);
	    			if(Mathf.Approximately(playersArray[i].transform.position.x, -rod4x)) rod4zs.Add(playersArray[i].transform.position.z);
                }
                else
                {
    				if(Mathf.Approximately(playersArray[i].transform.position.x, rod1x)) rod1zs.Add(playersArray[i].transform.position.z);
	    			if(Mathf.Approximately(playersArray[i].transform.position.x, rod2x)) rod2zs.Add(playersArray[i].transform.position.z);
	    			if(Mathf.Approximately(playersArray[i].transform.position.x, rod3x)) rod3zs.Add(playersArray[i].transform.position.z);
	    			if(Mathf.Approximately(playersArray[i].transform.position.x, rod4x)) rod4zs.Add(playersArray[i].transform.position.z);
                }
            }
        }

        // Mirror z into the team frame so red and blue share the same target math below.
        if(isRedTeam)
        {
            for(int i = 0; i < rod1zs.Count(); ++i) rod1zs[i] = -rod1zs[i];
            for(int i = 0; i < rod2zs.Count(); ++i) rod2zs[i] = -rod2zs[i];
            for(int i = 0; i < rod3zs.Count(); ++i) rod3zs[i] = -rod3zs[i];
            for(int i = 0; i < rod4zs.Count(); ++i) rod4zs[i] = -rod4zs[i];
        }

        // Each rod's spacing is its z span over (count - 1): players at -4, 0 and 4 give 8 / 2 =
        // 4. Rods with fewer than two players add nothing.
        List<float> gaps = new List<float>();
        // goalie rod gap
        if(rod1zs.Count() > 1) gaps.Add((rod1zs.Max() - rod1zs.Min()) / (rod1zs.Count() - 1));
        // def rod gap
        if(rod2zs.Count() > 1) gaps.Add((rod2zs.Max() - rod2zs.Min()) / (rod2zs.Count() - 1));
        // mid rod gap
        if(rod3zs.Count() > 1) gaps.Add((rod3zs.Max() - rod3zs.Min()) / (rod3zs.Count() - 1));
        // forw rod gap
        if(rod4zs.Count() > 1) gaps.Add((rod4zs.Max() - rod4zs.Min()) / (rod4zs.Count() - 1));

        // Mean of the rod gaps, halved, with 2 as the fallback when no rod has two players; a
        // single rod with gap 4 yields 2.
        if(gaps.Count() > 0)
            halfMeanGapBetweenPlayers = gaps.Sum() / gaps.Count() / 2f;
        else
            halfMeanGapBetweenPlayers = 2f;

        // Each list needs at least one entry here, as LINQ Max throws on an empty sequence.
        tableWidthEstimate = rod1mover.maxMove +
                             Mathf.Max(rod1zs.Max(),
                                       rod2zs.Max(),
                                       rod3zs.Max(),
                                       rod4zs.Max());

        ballRb = GameObject.FindWithTag("MainBall").GetComponent<Rigidbody>();
    }
    /// <summary>
    /// Hook called with the ball's x velocity in the team's own frame; does nothing here.
    /// </summary>
    public virtual void UpdateStrikezone(float ballVelX){}

    /// <summary>
    /// Slides rod 1 or rod 3 to meet the ball. The timer is reset before the checks, so even a
    /// skipped decision waits a full random delay.
    /// </summary>
    protected override void UpdateLeftY(float deltaTime)
    {
        nextDecisionLeftYTimer -= deltaTime;
        if(nextDecisionLeftYTimer < 0)
        {
            nextDecisionLeftYTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            float bx = ballTransform.position.x;
            float bz = ballTransform.position.z;

            float bxVel = ballRb.velocity.x;
            float bzVel = ballRb.velocity.z;

            // Position and velocity are mirrored so that all math below runs in the team frame.
            if(isRedTeam)
            {
                bx = -bx;
                bz = -bz;
                bxVel = -bxVel;
                bzVel = -bzVel;
            }
            // Called on every left-side decision, before the zero-velocity check; the right side
            // does not call it.
            UpdateStrikezone(bxVel);

            // With no x motion the crossing time would divide by zero, so the rod is left as it
            // is; the sign flip does not affect this test.
            if(!Mathf.Approximately(ballRb.velocity.x, 0))
            {
                float intercept;
                float gap = 0;
                // Only when the ball moves toward +x is the target shifted by half a gap, toward
                // the side the ball is on; a bz of exactly 0 counts as negative.
                if(bxVel > 0f && bz > 0f) gap = halfMeanGapBetweenPlayers;
                if(bxVel > 0f && bz <= 0f) gap = -halfMeanGapBetweenPlayers;

                float sz = 0f;
                // For a ball moving toward +x the aim point is the middle of the inherited strike
                // zone: (0.7 + 1.5) / 2 = 1.1 with ThebesAI's values.
                if(bxVel > 0f) sz = (strikeZoneMin + strikeZoneMax) / 2f;

                float closest;
                float targetSpeed = Random.Range(minRandomSpeed, maxRandomSpeed);
                float error = Random.Range(-zTrackMaxError, zTrackMaxError);

                // Rod 1 keeps the ball until its distance reaches 1.5 times the distance to rod 3.
                if(Mathf.Abs(bx - rod1x) / 1.5f < Mathf.Abs(bx - rod3x))
                {
                    // Straight-line extrapolation: the ball reaches x = rod1x + sz after (rod1x +
                    // sz - bx) / bxVel, and z then is bz plus bzVel times that. Example: rod1x
                    // -10, bx -5, bxVel -5, sz 0, bz 1 and bzVel 2 give a time of 1 and an
                    // intercept of 3.
                    intercept = (rod1x - bx +sz) / bxVel * bzVel + bz;

                    // Picks the player on this rod nearest the intercept, or, for an intercept
                    // beyond the table estimate, the player nearest the ball's current z. On a tie
                    // the later list entry wins, since the comparison is strict.
                    if((intercept < tableWidthEstimate) && (intercept > -tableWidthEstimate))
                        closest = rod1zs.Aggregate((x, y) => Mathf.Abs(x - intercept) < Mathf.Abs(y - intercept) ? x : y);
                    else
                        closest = rod1zs.Aggregate((x, y) => Mathf.Abs(x - bz) < Mathf.Abs(y - bz) ? x : y);

                    // The shift puts the chosen player onto the intercept; it is negated for red
                    // to undo the frame mirroring.
                    if(isRedTeam) rod1mover.SetRodTargetTrans(-(intercept - closest + gap + error));
                    else rod1mover.SetRodTargetTrans(intercept - closest + gap + error);
                    rod1mover.SetMoveSpeedScale(targetSpeed);
                }
                else
                {
                    intercept = (rod3x - bx +sz) / bxVel * bzVel + bz;

                    if((intercept < tableWidthEstimate) && (intercept > -tableWidthEstimate))
                        closest = rod3zs.Aggregate((x, y) => Mathf.Abs(x - intercept) < Mathf.Abs(y - intercept) ? x : y);
                    else
                        closest = rod3zs.Aggregate((x, y) => Mathf.Abs(x - bz) < Mathf.Abs(y - bz) ? x : y);

                    if(isRedTeam) rod3mover.SetRodTargetTrans(-(intercept - closest + gap + error));
                    else rod3mover.SetRodTargetTrans(intercept - closest + gap + error);
                    rod3mover.SetMoveSpeedScale(targetSpeed);
                }
            }
        }
    }

    /// <summary>
    /// Right-side counterpart for rods 2 and 4; the rod choice uses plain distance, without the 1.5
    /// weighting.
    /// </summary>
    protected override void UpdateRightY(float deltaTime)
    {
		nextDecisionRightYTimer -= deltaTime;
        if(nextDecisionRightYTimer < 0)
        {
            nextDecisionRightYTimer = Random.Range(nextDecisionMin, nextDecisionMax);

            float bx = ballTransform.position.x;
            float bz = ballTransform.position.z;

            float bxVel = ballRb.velocity.x;
            float bzVel = ballRb.velocity.z;
            if(isRedTeam)
            {
                bx = -bx;
                bz = -bz;
                bxVel = -bxVel;
                bzVel = -bzVel;
            }

            if(!Mathf.Approximately(ballRb.velocity.x, 0))
            {
                float intercept;
                float gap = 0;
                if(bxVel > 0f && bz > 0f) gap = halfMeanGapBetweenPlayers;
                if(bxVel > 0f && bz <= 0f) gap = -halfMeanGapBetweenPlayers;

                float sz = 0f;
                if(bxVel > 0f) sz = (strikeZoneMin + strikeZoneMax) / 2f;

                float closest;
                float targetSpeed = Random.Range(minRandomSpeed, maxRandomSpeed);
                float error = Random.Range(-zTrackMaxError, zTrackMaxError);

                // Rod 2 wins only when the ball is strictly nearer to it than to rod 4; a tie goes
                // to rod 4.
                if(Mathf.Abs(bx - rod2x) < Mathf.Abs(bx - rod4x))
                {
                    intercept = (rod2x - bx + sz) / bxVel * bzVel + bz;

                    if((intercept < tableWidthEstimate) && (intercept > -tableWidthEstimate))
                        closest = rod2zs.Aggregate((x, y) => Mathf.Abs(x - intercept) < Mathf.Abs(y - intercept) ? x : y);
                    else
                        closest = rod2zs.Aggregate((x, y) => Mathf.Abs(x - bz) < Mathf.Abs(y - bz) ? x : y);
                        
                        // These three lines run after both branches of the if/else above, whatever
                        // their indentation suggests.
                        if(isRedTeam) rod2mover.SetRodTargetTrans(-(intercept - closest + gap + error));
                        else rod2mover.SetRodTargetTrans(intercept - closest + gap + error);
                        rod2mover.SetMoveSpeedScale(targetSpeed);
                }
                else
                {
                    intercept = (rod4x - bx + sz) / bxVel * bzVel + bz;
                    
                    if((intercept < tableWidthEstimate) && (intercept > -tableWidthEstimate))
                        closest = rod4zs.Aggregate((x, y) => Mathf.Abs(x - intercept) < Mathf.Abs(y - intercept) ? x : y);
                    else
                        closest = rod4zs.Aggregate((x, y) => Mathf.Abs(x - bz) < Mathf.Abs(y - bz) ? x : y);
                        
                        // As with rod 2, these run after both branches of the nearest-player
                        // choice.
                        if(isRedTeam) rod4mover.SetRodTargetTrans(-(intercept - closest + gap + error));
                        else rod4mover.SetRodTargetTrans(intercept - closest + gap + error);
                        rod4mover.SetMoveSpeedScale(targetSpeed);
                }
            }
        }
    }
}
