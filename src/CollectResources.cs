/*
 * Drives resource gathering: SkinAnimal and Fishing toggle the player's Animator flags and their
 * progress bars, and the Complete methods grant the rewards. Skinning rewards come from the
 * IncrementResources component on the target given to SetCurrentDeadTarget; that target's
 * EnemyAI_Alternate is then disabled and the button given to SetButton is hidden, so both setters
 * must run before SkinAnimalComplete. Finishing fishing adds 2 food through the GameManager found
 * at Start.
 */
using UnityEngine;using System.Collections;
using UnityEngine.UI;

public class CollectResources : MonoBehaviour
{
    private IncrementResources IR;
    private GameObject Player;
    public ProgressBar AnimalSkinningProBar;
    public ProgressBar FishingProBar;

    public GameObject CurrentDeadTarget;
    private Button ResourceExtractionButton;

    GameObject AudioManager;

    private GameManager GM;

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        AudioManager = GameObject.Find("AudioManager");
        // The player, AudioManager and GameManager are found by tag and name, so they must exist
        // in the scene when this component starts.
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void ResetProgressBarValues()
    {
        AnimalSkinningProBar.ResetProgressBar();
    }

    public void SetCurrentDeadTarget(GameObject Target)
    {
        CurrentDeadTarget = Target;
    }

    public void SetButton(Button Bt)
    {
        ResourceExtractionButton=Bt;
    }

    public void SkinAnimal(bool isSkinning)
    {
        if (isSkinning)
        {
            Player.GetComponent<Animator>().SetBool("isExtracting", true);
            AnimalSkinningProBar.Progressing(true);
            
            // The skinning sound is the AudioSource on the AudioManager child named
            // AnimalSkinning; fishing plays no sound here.
            AudioManager.transform.FindChild("AnimalSkinning").GetComponent<AudioSource>().Play();
        }
        else
        {
            Player.GetComponent<Animator>().SetBool("isExtracting", false);
            AnimalSkinningProBar.Progressing(false);
            AudioManager.transform.FindChild("AnimalSkinning").GetComponent<AudioSource>().Stop();
        }
    }

    public void SkinAnimalComplete()
    {
        IR = CurrentDeadTarget.GetComponent<IncrementResources>();
        if (IR.IncrementTheseResources)
        {
            IR.IncrementPlayerResources();

        }

        CurrentDeadTarget.GetComponent<EnemyAI_Alternate>().Disable();
        ResourceExtractionButton.gameObject.SetActive(false);
        // Calling SkinAnimal(false) last clears the animator flag, stops the progress bar and
        // stops the sound after the reward is given.
        SkinAnimal(false);

    }

    public void Fishing(bool isFishing)
    {
        if (isFishing)
        {
            Player.GetComponent<Animator>().SetBool("isFishing", true);
            FishingProBar.Progressing(true);
        }
        else
        { Player.GetComponent<Animator>().SetBool("isFishing", false); FishingProBar.Progressing(false); }
    }

    public void FishingComplete()
    {
        Player.GetComponent<Animator>().SetBool("isFishing", false);
        GM.AddFood(2);
        Fishing(false);
    }
}
