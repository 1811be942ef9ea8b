// Stand-in for Unity's animation and audio update (part of the player loop): each frame the enabled animators
// evaluate and the enabled audio sources play on.
namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static partial void AnimationAndAudioStep()
        {
            foreach (Animator animator in Animator.enabledAnimators.ToArray())
            {
                animator.Step();
            }
            foreach (AudioSource source in AudioSource.enabledSources.ToArray())
            {
                source.Advance(Time.unscaledDeltaTime);
            }
        }
    }
}
