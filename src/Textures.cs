/*
 * Serves named textures and sheep and bomb materials from one scene object, found on first use and
 * cached statically, and animates the three bomb materials as a sprite sheet. Start shrinks each
 * bomb material to a quarter of its texture in both directions. Update then steps the offset
 * through four columns, with each phase reading its own row. Every renderer using these materials
 * shows the same frame.
 */
using UnityEngine;

[System.Serializable]
public class Textures : MonoBehaviour {
	private static Textures _textures;
	public Texture pauseTexture;
	public Texture resumeTexture;
	public Texture resetTexture;
	public Texture sitDownTexture;
	public Texture standUpTexture;
	public Texture takeTexture;
	public Texture throwTexture;
	public Texture disableTexture;
	public Texture joystickTexture;
	public Texture sheepPlayerTexture;
	public Texture sheepEnemyTexture;
	public Material bombPhase1Texture;
	public Material bombPhase2Texture;
	public Material bombPhase3Texture;
	public Material[] sheepMaterial;
	public Material[] enemyMaterial;
	
	private int oldIndex = 0;
	private float timer = 0;
	private float framesPerSecond = 10;
	
	public static Texture Get(TEXTURE_TYPE textureType)
	{
		if(!_textures) _textures = (Textures)FindObjectOfType(typeof(Textures));
		switch(textureType)
		{
			case TEXTURE_TYPE.PAUSE:
				return _textures.pauseTexture;
			case TEXTURE_TYPE.RESUME:
				return _textures.resumeTexture;
			case TEXTURE_TYPE.RESET:
				return _textures.resetTexture;
			case TEXTURE_TYPE.SIT_DOWN:
				return _textures.sitDownTexture;
			case TEXTURE_TYPE.STAND_UP:
				return _textures.standUpTexture;
			case TEXTURE_TYPE.TAKE:
				return _textures.takeTexture;
			case TEXTURE_TYPE.THROW:
				return _textures.throwTexture;
			case TEXTURE_TYPE.DISABLE:
				return _textures.disableTexture;
			case TEXTURE_TYPE.JOYSTICK:
				return _textures.joystickTexture;
			case TEXTURE_TYPE.SHEEP_PLAYER:
				return _textures.sheepPlayerTexture;
			case TEXTURE_TYPE.SHEEP_ENEMY:
				return _textures.sheepEnemyTexture;
		}
		return null;
	}
	
	public static Material GetMaterial(MATERIAL_TYPE materialType)
	{
		if(!_textures) _textures = (Textures)FindObjectOfType(typeof(Textures));
		switch(materialType)
		{
			case MATERIAL_TYPE.BOMB_1:
				return _textures.bombPhase1Texture;
			case MATERIAL_TYPE.BOMB_2:
				return _textures.bombPhase2Texture;
			case MATERIAL_TYPE.BOMB_3:
				return _textures.bombPhase3Texture;
		}
		return null;
	}

	/// <summary>
	/// Both arrays use the index order plain, armor, half-life with armor, half-life without armor,
	/// so each needs at least four entries. For example, an enemy at half life without armor gets
	/// enemyMaterial[3].
	/// </summary>
	public static Material GetSheepMaterial (bool isEnemy, bool isHalfLife, bool isArmor)
	{
		if(!_textures) _textures = (Textures)FindObjectOfType(typeof(Textures));
		if (!isEnemy) {
			if (!isHalfLife) {
				if (!isArmor) {
					return _textures.sheepMaterial[0];
				} else {
					return _textures.sheepMaterial[1];
				}
			} else {
				if (!isArmor) {
					return _textures.sheepMaterial[3];
				} else {
					return _textures.sheepMaterial[2];
				}
			}
		
		} else {
			if (!isHalfLife) {
				if (!isArmor) {
					return _textures.enemyMaterial[0];
				} else {
					return _textures.enemyMaterial[1];
				}
			} else {
				if (!isArmor) {
					return _textures.enemyMaterial[3];
				} else {
					return _textures.enemyMaterial[2];
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
		Vector2 t;
		
		t = new Vector2(0.25f, 0.25f);
		bombPhase1Texture.SetTextureScale ("_MainTex", t);
		bombPhase2Texture.SetTextureScale ("_MainTex", t);
		bombPhase3Texture.SetTextureScale ("_MainTex", t);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		
		// At ten frames per second, a timer of 0.35 s gives index 3. The offsets are rewritten
		// only when this index changes, not on every rendered frame.
		int index = (int)(timer * framesPerSecond);
		if(oldIndex == index) return;
		oldIndex = index;
		// Cycles through four columns: frame 3 sets the horizontal offset to 0.75. Phases 1, 2 and
		// 3 read the rows at 0.75, 0.5 and 0.25.
		int frame = index % 4;
		Vector2 offset1 = new Vector2(frame*0.25f, 0.75f);
		Vector2 offset2 = new Vector2(frame*0.25f, 0.5f);
		Vector2 offset3 = new Vector2(frame*0.25f, 0.25f);
		bombPhase1Texture.SetTextureOffset ("_MainTex", offset1);
		bombPhase2Texture.SetTextureOffset ("_MainTex", offset2);
		bombPhase3Texture.SetTextureOffset ("_MainTex", offset3);
	}
}
