/*
 * A NeapolisAI variant with the same tuning as MilanAI, whose strike zone widens the faster the
 * ball moves in -x.
 */
using UnityEngine;

public class KladnoAI : NeapolisAI
{
    protected float sz_s_minSpeed = 0.5f;
    protected float sz_s_maxSpeed = 10f;
    protected float sz_s_near_min = 0.5f;
    protected float sz_s_near_max = 1.5f;
    protected float sz_s_far_min = 0.5f;
    protected float sz_s_far_max = 5.0f;

    public KladnoAI(bool isRed) : base(isRed)
    {
        //Constants:
        nextDecisionMin = 0.2f;
        nextDecisionMax = 0.4f;

        decisionScalerIdle = 0.5f;
        decisionScalerStrike = 1.5f;

        strikeZoneMax = 1.8f;
        strikeZoneMin = 0.1f;

        minStrikeRot = 0.9f;
        maxStrikeRot = 1f;
        minStrikeSpeed = 0.6f;
        maxStrikeSpeed = 0.8f;

        minIdleRot = -0.7f;
        maxIdleRot = -0.5f;

        minRandomSpeed = 0.8f;
        maxRandomSpeed = 1f;

        zTrackMaxError = 0.5f;
    }

    public override void UpdateStrikezone(float ballVelX)
    {
        // Example: ballVelX of -5 gives tension (5 - 0.5) / 9.5, about 0.47, so the zone runs from
        // about 0.97 to 2.63; any x velocity above -0.5 gives 0.5 to 0.5.
        float tension = (-ballVelX - sz_s_minSpeed) / (sz_s_maxSpeed - sz_s_minSpeed);
        if (tension > 1f) { tension = 1f; }
        if (tension < 0f) { tension = 0f; }
        strikeZoneMin = sz_s_near_min + ((sz_s_near_max - sz_s_near_min) * tension);
        strikeZoneMax = sz_s_far_min + ((sz_s_far_max - sz_s_far_min) * tension);
    }
}
