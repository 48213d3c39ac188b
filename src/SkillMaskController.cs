using UnityEngine;
using UnityEngine.UI;

public class SkillMaskController : MonoBehaviour
{
	public SkillMaskController() {
	}

	//▼ 오브젝트 위에 마우스 커서가 올라갈 경우
	void OnMouseOver() {
		if( Input.GetMouseButtonDown( 0 ) ) {
			// Reading .material creates a per-object material instance, so the offset change
			// affects only this sprite.
			var offset = gameObject.GetComponent<SpriteRenderer>().material.GetTextureOffset( "_MaskTex" );

			//▼ 1칸씩 위로 상승
			float PositionY = gameObject.transform.position.y;
			PositionY += 1f;
			gameObject.transform.position = new Vector3( 
				gameObject.transform.position.x, PositionY, gameObject.transform.position.z );

			//▼ 마스크 텍스처 오프셋을 0.1씩 이동
			float PositionX = offset.y;
			PositionX += 0.1f;
			gameObject.GetComponent<SpriteRenderer>().material.SetTextureOffset( "_MaskTex", new Vector2( offset.x, PositionX ) );
		}
	}
	
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
