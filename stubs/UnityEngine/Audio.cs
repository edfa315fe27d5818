// Stand-in for Unity's engine (AudioClip, AudioSource), written from their callers: clips are blank and
// a source only keeps its clip and loop flag; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public void PlayDelayed(float delay)
        {
        }

        public void Stop()
        {
        }
    }
}
