/*
 * Turns a mouse release on the pantheon screen into a god activation by sampling a color-coded
 * lookup texture, and moves a shared glow panel onto whichever god becomes active. Update reads
 * the red channel under the pointer, maps it to a God index and calls Activate on that god's
 * PantheonGod. Activate raises PantheonEvents.OnActivateGod, which comes back into
 * HandleOnActivateGod here to place the glow. Start must run before any click is handled, because
 * the screen-to-texture multipliers and godCount are set there.
 */
using UnityEngine;

public class GodsPanel : MonoBehaviour {


	/// <summary>
	/// Containers, one per god. UpdateGlowPosition takes the first child of each as the god image,
	/// and a click looks up a PantheonGod among its children.
	/// </summary>
	public GameObject aphrodite;
	public GameObject apollo;
	public GameObject ares;
	public GameObject artemis;
	public GameObject athena;
	public GameObject demeter;
	public GameObject dionysus;
	public GameObject hades;
	public GameObject hephaestus;
	public GameObject hermes;
	public GameObject poseidon;
	public GameObject zeus;
	
	/// <summary>
	/// Positions given to the glow panel once it is parented under the matching container.
	/// </summary>
	public Vector2 aphroditePosition;
	public Vector2 apolloPosition;
	public Vector2 aresPosition;
	public Vector2 artemisPosition;
	public Vector2 athenaPosition;
	public Vector2 demeterPosition;
	public Vector2 dionysusPosition;
	public Vector2 hadesPosition;
	public Vector2 hephaestusPosition;
	public Vector2 hermesPosition;
	public Vector2 poseidonPosition;
	public Vector2 zeusPosition;
	
	public RectTransform glowPanelRectTransform;
	public GameObject[] objectsThatOverruleTextureLookup;
	
	/// <summary>
	/// Lookup texture whose red channel encodes a god index; GetPixels reads from it, so it must be
	/// readable.
	/// </summary>
	public Texture2D godColorTexture;
	/// <summary>
	/// Scale from screen pixels to texture pixels: a 512-wide texture on a 1024-wide screen gives
	/// 0.5, so a click at x 600 reads texel 300.
	/// </summary>
	private float widthMultiplier;
	private float heightMultiplier;
	/// <summary>
	/// Number of God enum names, used as the upper bound before a sampled index is cast to God.
	/// </summary>
	private int godCount;

    /// <summary>
    /// The event is static, so the handler is removed here to stop it being invoked on a destroyed
    /// panel.
    /// </summary>
    public void OnDestroy(){
         PantheonEvents.OnActivateGod -= HandleOnActivateGod;
	}

	void Awake(){
		PantheonEvents.OnActivateGod += HandleOnActivateGod;
	}

	void Start(){
		widthMultiplier = godColorTexture.width / (float) Screen.width;
		heightMultiplier = godColorTexture.height / (float) Screen.height;
		godCount = System.Enum.GetNames(typeof(God)).Length;  		
	}

	private void HandleOnActivateGod(God god){
		switch (god) {
		case God.Aphrodite:
			UpdateGlowPosition(aphrodite, aphroditePosition);
			break;
		case God.Apollo:
			UpdateGlowPosition(apollo, apolloPosition);
			break;
		case God.Ares:
			UpdateGlowPosition(ares, aresPosition);
			break;
		case God.Artemis:
			UpdateGlowPosition(artemis, artemisPosition);
			break;
		case God.Athena:
			UpdateGlowPosition(athena, athenaPosition);
			break;
		case God.Demeter:
			UpdateGlowPosition(demeter, demeterPosition);
			break;
		case God.Dionysus:
			UpdateGlowPosition(dionysus, dionysusPosition);
			break;
		case God.Hades:
			UpdateGlowPosition(hades, hadesPosition);
			break;
		case God.Hephaestus:
			UpdateGlowPosition(hephaestus, hephaestusPosition);
			break;
		case God.Hermes:
			UpdateGlowPosition(hermes, hermesPosition);
			break;
		case God.Poseidon:
			UpdateGlowPosition(poseidon, poseidonPosition);
			break;
		case God.Zeus:
			UpdateGlowPosition(zeus, zeusPosition);
			break;
		}
	}
		
	/// <summary>
	/// Reads child 0 before the glow panel joins the container, so the god image is found first. It
	/// then parents the glow under the container and re-parents the image after it; both
	/// anchoredPosition and localPosition get the same vector.
	/// </summary>
	private void UpdateGlowPosition(GameObject godContainer, Vector2 godGlowPosition){
		Transform godImage = godContainer.transform.GetChild(0);
		glowPanelRectTransform.SetParent(godContainer.transform);
		godImage.transform.SetParent(godContainer.transform);
		glowPanelRectTransform.anchoredPosition = godGlowPosition;
		glowPanelRectTransform.localPosition = godGlowPosition;
	}

	/// <summary>
	/// Polls the mouse-up here, in Update, since the button-up flag lasts a single frame.
	/// </summary>
	void Update(){
		if (Input.GetMouseButtonUp(0)){		
			// If any overruling object is active, this click is not looked up in the texture.
			foreach (GameObject go in objectsThatOverruleTextureLookup){
				if (go.activeSelf){
					return;
				}
			}
		
			int x = (int)Mathf.Clamp(Input.mousePosition.x * widthMultiplier, 0, godColorTexture.width - 3);
			int y = (int)Mathf.Clamp(Input.mousePosition.y * heightMultiplier, 0, godColorTexture.height - 3);
		
			// Samples a 3x3 block whose lower-left corner is the tap, evening out single stray
			// texels; the corner is held back from the top and right edges so the block stays
			// inside the texture.
			Color[] colors = godColorTexture.GetPixels(x, y, 3, 3);		
		
			// Averages the red channel on a 0–255 scale, divides by 10 and rounds up: an average
			// of 30 gives index 3, 25 gives 2.5 and so 3, and 0 gives 0.
			float total = 0;		
			foreach (Color c in colors){
				total += c.r * 255;
			}
			total = total / colors.Length;		
			int nearestGodHex = (int) Mathf.Ceil(total / 10.0f);
			
			// Indices outside the enum's range are ignored.
			if(nearestGodHex >= 0 && nearestGodHex < godCount){
				// Activate does nothing if the god is already active, so clicking the current god
				// raises no event.
				switch ((God)nearestGodHex){
				case God.Aphrodite:
					aphrodite.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Apollo:
					apollo.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Ares:
					ares.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Artemis:
					artemis.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Athena:
					athena.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Demeter:
					demeter.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Dionysus:
					dionysus.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Hades:
					hades.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Hephaestus:
					hephaestus.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Hermes:
					hermes.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Poseidon:
					poseidon.GetComponentInChildren<PantheonGod>().Activate();
					break;
				case God.Zeus:
					zeus.GetComponentInChildren<PantheonGod>().Activate();
					break;
				}
			}
		}			  
	}	
}
