using UnityEngine;

[System.Serializable]
public class Boom : MonoBehaviour {
	
	public int uvAnimationTileX = 3;     // Здесь задается количество ячеек по горизонтали
	public int uvAnimationTileY = 3;     // .. и по вертикали
	public float framesPerSecond = 10.0F;
 
	public int oldIndex;
	private float timer;
 
	// Use this for initialization
	public void Start() {
		Vector2 size        = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		int uIndex = 0;
		int vIndex = 0;
		Vector2 offset      = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale  ("_MainTex", size);
	}
	
	// Update is called once per frame
	public void Update() {
		timer += Time.deltaTime;
		
		int index = (int)(timer * framesPerSecond); // Находим отдельный кадр
		if(index >= uvAnimationTileX * uvAnimationTileY)
			Destroy(gameObject);
		
		if(oldIndex == index)
			return;
 
		oldIndex = index;
		
		Vector2 size        = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		Vector2 offset      = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
 
		// Задаем текстурные координаты объекта
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale  ("_MainTex", size);
	}
}
