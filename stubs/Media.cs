// Stand-in for Unity: sound, particles, animation and the Canvas. Nothing is heard or drawn; each part
// keeps what was asked of it so that a run can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        // Stand-in record: every clip handed to PlayOneShot, in order.
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();

        /// <summary>
        /// isPlaying turns true and stays true, even with no clip; in Unity it is false when no
        /// clip is set and once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void PlayOneShot(AudioClip clip) => playedOneShots.Add(clip);
    }

    public class ParticleSystem : Component
    {
        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
        }

        public bool isEmitting { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isEmitting = true; }

        public void Stop() { isEmitting = false; }

        /// <summary>
        /// particleCount only grows here; in Unity particles die at the end of their lifetime and
        /// the count falls.
        /// </summary>
        public void Emit(EmitParams emitParams, int count) { particleCount += count; }
    }

    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }

    public class Animator : Behaviour
    {
        readonly Vector3[] ikPositions = new Vector3[4];
        readonly Quaternion[] ikRotations = new Quaternion[4];
        readonly float[] ikPositionWeights = new float[4];
        readonly float[] ikRotationWeights = new float[4];

        // Stand-in records: the triggers set, in order, and the last look-at asked for.
        public readonly List<string> triggers = new List<string>();
        public float lookAtWeight;
        public Vector3 lookAtPosition;

        public void SetTrigger(string name) => triggers.Add(name);

        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }

        public void SetLookAtPosition(Vector3 lookAt) { lookAtPosition = lookAt; }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[(int)goal] = value; }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[(int)goal] = value; }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[(int)goal] = goalPosition; }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[(int)goal] = goalRotation; }

        public float GetIKPositionWeight(AvatarIKGoal goal) => ikPositionWeights[(int)goal];

        public float GetIKRotationWeight(AvatarIKGoal goal) => ikRotationWeights[(int)goal];

        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions[(int)goal];

        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotations[(int)goal];
    }

    public class Canvas : Behaviour
    {
    }
}
