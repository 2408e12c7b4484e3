/*
 * Shows one dragon point as one of three child particle effects chosen by level, and tints all
 * three materials by where the level falls in a four-step cycle. InitCompent looks up the three
 * child particle renderers once. SetMaterial assigns the materials and keeps references to them.
 * InitData or UpdateLv then stores the level and calls SetBallColor to refresh the visuals.
 * SetMaterial has to run before any color refresh, because only it sets the material fields that
 * SetBallColor writes to.
 */
using UnityEngine;

public class ItemDragonPoint : MonoBehaviour
{

    private ParticleRenderer renderParticle1;
    private ParticleRenderer renderParticle2;
    private ParticleRenderer renderParticle3;
    /// <summary>
    /// Guards InitCompent so the child lookups run only once.
    /// </summary>
    bool bInit = false;

    Material material1;
    Material material2;
    Material material3;

    int dragonID;
    int Level;

    public int DragonID
    {
        get { return dragonID; }
    }
    public int DragonPointLevel
    {
        get { return Level; }
    }

    /// <summary>
    /// Stores the level and redraws at once; SetLv below only stores it.
    /// </summary>
    public void UpdateLv(int lv)
    {
        Level = lv;
        SetBallColor();
    }

    public void SetLv(int lv)
    {
        Level = lv;
    }

    public void InitData(PlayerDragonInfo  dragInfo)
    {
        InitCompent();
        dragonID = dragInfo.DragonID;
        Level = dragInfo.DragonLv;
        SetBallColor();
    }

    /// <summary>
    /// Level bands pick the visible effect: 0 hides all three, 1 to 4 shows the first, 5 to 8 the
    /// second, and 9 and above the third. A negative level falls into the first band but gets the
    /// white tint.
    /// </summary>
    public void SetBallColor()
    {
        gameObject.SetActive(true);
        if (Level == 0)
        {
            renderParticle1.gameObject.SetActive(false);
            renderParticle2.gameObject.SetActive(false);
            renderParticle3.gameObject.SetActive(false);
        }
        else if (Level <= 4)
        {
            renderParticle1.gameObject.SetActive(true);
            renderParticle2.gameObject.SetActive(false);
            renderParticle3.gameObject.SetActive(false);
        }
        else if (Level <= 8)
        {
            renderParticle1.gameObject.SetActive(false);
            renderParticle2.gameObject.SetActive(true);
            renderParticle3.gameObject.SetActive(false);
        }
        else
        {
            renderParticle1.gameObject.SetActive(false);
            renderParticle2.gameObject.SetActive(false);
            renderParticle3.gameObject.SetActive(true);
        }

        if (Level > 0)
        {
            // The tint repeats every four levels. For example, level 6 shows the second effect,
            // and 6 % 4 = 2 gives (0, 0.42, 1); levels 4, 8 and 12 land on case 0. All three
            // materials are tinted, not only the visible one.
            switch (Level % 4)
            {
                case 0:
                    {
                        material1.SetColor("_TintColor", new Color(0.81f, 0.15f, 1f));
                        material2.SetColor("_TintColor", new Color(0.81f, 0.15f, 1f));
                        material3.SetColor("_TintColor", new Color(0.81f, 0.15f, 1f));
                    }
                    break;
                case 1:
                    {
                        material1.SetColor("_TintColor", new Color(0f, 0.96f, 0.16f));
                        material2.SetColor("_TintColor", new Color(0f, 0.96f, 0.16f));
                        material3.SetColor("_TintColor", new Color(0f, 0.96f, 0.16f));
                    }
                    break;
                case 2:
                    {
                        material1.SetColor("_TintColor", new Color(0f, 0.42f, 1f));
                        material2.SetColor("_TintColor", new Color(0f, 0.42f, 1f));
                        material3.SetColor("_TintColor", new Color(0f, 0.42f, 1f));
                    }
                    break;
                case 3:
                    {
                        material1.SetColor("_TintColor", new Color(1f, 0.31f, 0f));
                        material2.SetColor("_TintColor", new Color(1f, 0.31f, 0f));
                        material3.SetColor("_TintColor", new Color(1f, 0.31f, 0f));
                    }
                    break;
            }
               
        }
        else
        {
            material1.SetColor("_TintColor", new Color(1f, 1f, 1f));
            material2.SetColor("_TintColor", new Color(1f, 1f, 1f));
            material3.SetColor("_TintColor", new Color(1f, 1f, 1f));
        }
    }

    public void SetMaterial(Material mat, Material mat2,Material mat3)
    {
        InitCompent();
        renderParticle1.material = mat;
        renderParticle2.material = mat2;
        renderParticle3.material = mat3;
        material1 = mat;
        material2 = mat2;
        material3 = mat3;
    }

    
    /// <summary>
    /// Requires children named particle00, particle01 and particle02, each holding a
    /// ParticleRenderer. Both InitData and SetMaterial call it, so either may come first.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        renderParticle1 = transform.FindChild("particle00").GetComponent<ParticleRenderer>();
        renderParticle2 = transform.FindChild("particle01").GetComponent<ParticleRenderer>();
        renderParticle3 = transform.FindChild("particle02").GetComponent<ParticleRenderer>();
    }

}
