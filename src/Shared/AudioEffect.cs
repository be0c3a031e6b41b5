/*
 * Plays a sound by rotating through numbered variants of one name: with a max of 3, successive
 * calls play name1, name2, name3, then name1 again.
 */
namespace Shared
{
    class AudioEffect
    {
        string sound_name;
        int max_instance;
        int instance_number;
        public AudioEffect(string _sound, int _max_instance)
        {
            sound_name = _sound;
            max_instance = _max_instance;
        }
      public  void PlaySound()
        {
            if (instance_number < max_instance)
            {
                instance_number++;
            }
            else
            {
                instance_number = 1;
            }
            AudioManager.PlaySound(sound_name + instance_number);
        }


    }
}
