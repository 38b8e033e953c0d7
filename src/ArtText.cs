/*
 * A sprite-based glyph or icon identified by id. It lazily caches its renderer, sprite and bounds
 * size for layout, and lockColor can block its color setter.
 */
using UnityEngine;

public class ArtText : MonoBehaviour {
	
	public string id; // 标识，id是唯一的
	public bool lockColor;
	Sprite _sprite;
	SpriteRenderer _spriteRender;
	Vector2 _size;
	
	public SpriteRenderer spriteRender{
		get{
			if(_spriteRender==null){
				_spriteRender = GetComponent<SpriteRenderer>();
			}
			return _spriteRender;
		}
	}

	public Sprite sprite {
		get {
			if(_sprite==null){
				_sprite = spriteRender.sprite;
			}
			return _sprite;
		}
	}

	public void SetColor(Color color){
		if (!lockColor) {
			spriteRender.color = color;
		}
	}

	public Vector2 size {
		get {
			// The size is computed only while _sprite is still unset. Reading sprite fills
			// _sprite, so later calls return the cached _size.
			if (_sprite == null) {
				_size = (Vector2)sprite.bounds.size;
			}
			return _size;

		}
	}
}
