/*
 * Keeps NeapolisAI's behaviour with its own tuning: decisions every 0.2 to 0.4 seconds, a strike
 * zone from 0.1 to 1.8, and high speed scales for strikes and random moves.
 */
using UnityEngine;

public class MilanAI : NeapolisAI
{

    public MilanAI(bool isRed) : base(isRed)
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
}
