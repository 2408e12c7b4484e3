/*
 * Makes a sprite follow the mouse pointer. Init caches the child UISprite, raises its depth to
 * 100, records the local z and finds a UI camera if none was assigned. Update then moves the
 * transform to the pointer every frame while the sprite has an atlas. Set swaps the sprite and
 * repositions at once; Clear sets the atlas to null, which stops the following.
 */
using UnityEngine;

public class UIDragItem : MonoBehaviour
{
    public Camera uiCamera;
    Transform mTrans;
    UISprite mSprite;
    UIAtlas mAtlas;
    string mSpriteName;
    float localZ;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public void Init()
    {
        mTrans = transform;
        mSprite = this.GetComponentInChildren<UISprite>();
        mAtlas = mSprite.atlas;
        mSpriteName = mSprite.spriteName;
        mSprite.depth = 100;

        localZ = mTrans.localPosition.z;

        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

    }

    // Update is called once per frame
    void Update()
    {
        if (mSprite.atlas != null)
        {
            Vector3 pos = Input.mousePosition;

            if (uiCamera != null)
            {
                // The pointer is turned into 0..1 viewport coordinates and clamped to the screen;
                // for example x 960 on a 1920-wide screen gives 0.5.
                pos.x = Mathf.Clamp01(pos.x / Screen.width);
                pos.y = Mathf.Clamp01(pos.y / Screen.height);

                mTrans.position = uiCamera.ViewportToWorldPoint(pos);
                if (uiCamera.isOrthoGraphic)
                {
                    mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
                    // The recorded z is restored so that the item keeps its depth after the
                    // world-point conversion.
                    mTrans.localPosition = new Vector3(mTrans.localPosition.x, mTrans.localPosition.y, localZ);
                }
            }
            else
            {
                // Without a camera the origin is moved to the screen centre, so (960,540) on a
                // 1920x1080 screen becomes (0,0).
                pos.x -= Screen.width * 0.5f;
                pos.y -= Screen.height * 0.5f;
                mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, mTrans.localScale);
                mTrans.localPosition = new Vector3(mTrans.localPosition.x, mTrans.localPosition.y, localZ);
            }
        }
    }

    public void Clear()
    {
        Set(null, null);
    }

    public void Set(UIAtlas atlas, string sprite)
    {
        mSprite.atlas = atlas;
        mSprite.spriteName = sprite;
        mSprite.MakePixelPerfect();
        Update();
    }

}
