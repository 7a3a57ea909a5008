using UnityEngine;

public class DestroyableObject : MonoBehaviour, IDestroyable
{
  public DestroyableType type = DestroyableType.SOFT;
  public GameObject model;

	public Texture ScorchedTexture; // The texture to display when the object is burned
	bool shouldDestroy; // Determines whether the object should be destroyed

	Transform objectTransform;
	GameObject scorchMark; // Visual effect when the object is destroyed
	
	public enum DestroyableType
	{
		SOFT,
		HARD,
		INDESTRUCTIBLE,
		DECORATION
	}
	
	protected const int DestroyHardAtLevel = 4;
	
	/// <summary>
	/// The scorch prefab is loaded from Resources, so it must live in a Resources folder under that
	/// name.
	/// </summary>
	public virtual void Start ()
	{
		objectTransform = transform;
		scorchMark = (GameObject) Resources.Load("ScorchmarkGroundSprite", typeof(GameObject));
		shouldDestroy = false;
		
		if (model == null)
		{
			model = gameObject;
		}
	}

    /// <summary>
    /// Returns the enum's integer value: SOFT 0, HARD 1, INDESTRUCTIBLE 2, DECORATION 3.
    /// </summary>
    public int GetDestroyableType()
    {
        return (int) type;
    }

    public virtual Vector3 GetLightningHitPosition()
    {
        return transform.position;
    }
	
	/// <summary>
	/// Destroys an object based on the attackPower and the DestroyableType
	/// </summary>
	/// <param name="attackPower">The strength of the attack.</param>
	public virtual void Destroy(int attackPower)
	{
		// shouldDestroy is never reset, so once true any later strike also takes the destroy path.
		switch (type)
		{
		case DestroyableType.HARD:
			// HARD needs attackPower of at least 4; weaker strikes only scorch it.
			if (attackPower >= DestroyHardAtLevel)
			{
				shouldDestroy = true;
			}
			
			break;

		case DestroyableType.INDESTRUCTIBLE:
			break;

		case DestroyableType.SOFT:
			shouldDestroy = true;
			break;

		case DestroyableType.DECORATION:
			shouldDestroy = true;
			break;
		}

		if (shouldDestroy)
		{
			// Mark sits at height 0.1 so it renders just above the ground, rotated 90 degrees to
			// lie flat.
			Vector3 scorchMarkPosition = new Vector3(objectTransform.position.x, 0.1f, objectTransform.position.z);
			VisualizeDestroy(scorchMarkPosition);
			// Deactivated, not destroyed, so the object stays in the scene and can be reactivated.
			gameObject.SetActive(false);
		}
		else
		{
			VisualizeBurn();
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
			model.renderer.material.mainTexture = ScorchedTexture;
		}
	}
}
