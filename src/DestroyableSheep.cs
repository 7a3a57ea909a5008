using UnityEngine;

public class DestroyableSheep : MonoBehaviour, IDestroyable 
{
  public GameObject sheepModel;
  public GameObject woolModel;

	public Texture ScorchedTexture; // The texture to display when the sheep is burned
	public bool isScorched; // Determines if the sheep is already set fire to
	Transform objectTransform;
	GameObject scorchMark; // Visual effect when the object is destroyed
	
	public AudioClip electricSheep;

	////////////////////
	// INITIALIZATION //
	////////////////////
	
	public void Start ()
	{
		objectTransform = transform;
		scorchMark = (GameObject) Resources.Load("ScorchmarkGroundSprite", typeof(GameObject));
	}

    /// <summary>
    /// Fixed type code 1 used by lightning targeting.
    /// </summary>
    public int GetDestroyableType()
    {
        return 1;
    }

    public Vector3 GetLightningHitPosition()
    {
        return transform.position;
    }
	
	/// This function destroys objects of the destroyable type
	/// @param attackPower The strength of the attack.
	public virtual void Destroy(int attackPower)
	{
		Sheep sheep = GetComponent<Sheep>();

		// Squashed sheep are already out of play, so further strikes do nothing.
		if (sheep.State == Sheep.SheepState.SQUASHED)
		{
			return;
		}
		
		if (isScorched)
		{
			sheep.ChangeState(Sheep.SheepState.DEAD);
			Vector3 scorchMarkPosition = new Vector3(objectTransform.position.x, 0.1f, objectTransform.position.z);
			VisualizeDestroy(scorchMarkPosition);
			gameObject.SetActive(false);
		}
		else
		{
			sheep.ShowNegativeFeedback();
			audio.clip = electricSheep;
			audio.Play();
			isScorched = true;
			VisualizeBurn();
			// Penalty is negated, so the configured value is a positive amount removed from the
			// wool count.
			LevelEvents.FireOnWoolChange(gameObject, -ScoreModifiers.scorchedSheepPenalty); 
		}
	}
	
	////////////////////
	// VISUALIZATIONS //
	////////////////////
	
	/// <summary>
	/// Visualizes the destruction by adding a scorchmark below the position of the object.
	/// </summary>
	/// <param name="position">Position to add the scorchmark at.</param>
	private void VisualizeDestroy(Vector3 position)
	{
		Instantiate(scorchMark, position, Quaternion.Euler(90.0f, 0.0f, 0.0f));
	}
	
	/// <summary>
	/// Visualizes the scorch effect by changing the material of the object to the scorched material.
	/// </summary>
	private void VisualizeBurn()
	{
		if (ScorchedTexture != null)
		{
			sheepModel.renderer.material.mainTexture = ScorchedTexture;
			woolModel.renderer.material.mainTexture = ScorchedTexture;
		}
	}	
}
