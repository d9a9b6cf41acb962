/*
 * Animates a power bar texture. Update scrolls its UV x at speed per second and wraps it to 0 once
 * it reaches 1. SetPercent slides the texture down by up to 110 units, so 1 sits at 0, 0.5 at -55
 * and 0 at -110.
 */
using UnityEngine;

public class PowerSlotBarCtr : MonoBehaviour {

    public UITexture tex;
    public float speed;
    private Rect _uvRect;

    private float _percent;
    private const int _heightMax = 110;

	// Use this for initialization
	void Start () {
        _uvRect = new Rect(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
        _Move();
	}

    private void _Move()
    {
		_uvRect.x += Time.deltaTime * speed;
        if (_uvRect.x >= 1)
        {
            _uvRect.x = 0.0f;
        }
        tex.uvRect = _uvRect;
    }

    public void SetPercent(float p)
    {
        _percent = 0f;
        float pos = (p - 1.0f) * _heightMax;
        tex.transform.localPosition = new Vector3(0, pos, 0);
    }
}
