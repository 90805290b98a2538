/*
 * Binds one slider to either the music or the effects volume of AudioController, as chosen by
 * isBGM. It reads the current volume on enable and writes every change back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSliders : MonoBehaviour {

    [SerializeField] private bool isBGM;
    [SerializeField] private Slider slider; 


    // Start is called before the first frame update
    void Start()
    {
        slider.onValueChanged.AddListener((v) =>
        {
            ChangeVolume(v);
        });


    }

    private void OnEnable()
    {
        // Syncing on each enable keeps the slider at the live volume after its panel is closed and
        // reopened.
        if (isBGM)
        {
            slider.value = AudioController.instance.bgAudioSource.volume;
        }
        else
        {
            slider.value = AudioController.instance.sfxAudioSource.volume;
        }
    }

    public void ChangeVolume(float v)
    {
        if (isBGM)
        {
            AudioController.instance.UpdateBGVolume(v);
        }
        else
        {
            AudioController.instance.UpdateSFXVolume(v);
        }
    }
}
