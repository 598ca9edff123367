/*
 * Makes a village building pulse under the mouse and opens its hint on click. OnMouseOver switches
 * Waiting to GlowUp. Update then alternates the tk2dSprite scale between 1 and 1.05 at 0.1 per
 * second, and OnMouseExit returns to Waiting, where the scale eases back to 1. A click fills the
 * shared hint dialog from the localization terms HintName+"name" and HintName+"text" and shows
 * HintSprite.
 */
using UnityEngine;

public class VillageBuilding : MonoBehaviour
{
    private const float GlowSpeed = 0.1f;
    public string HintName;
    public string HintSprite;
    public BuildingStatus Status;
    private tk2dSprite sprite;

    private void Start()
    {
        sprite = base.gameObject.GetComponent<tk2dSprite>();
    }

    private void Update()
    {
        switch (Status)
        {
            case BuildingStatus.Waiting:
                // Waiting only shrinks while the scale is above 1, so a building left mid-pulse
                // eases down and stops at exactly 1.
                if (sprite.scale.x > 1)
                {
                    sprite.scale = new Vector3(sprite.scale.x - Time.deltaTime * GlowSpeed,
                        sprite.scale.y - Time.deltaTime * GlowSpeed,
                        sprite.scale.z - Time.deltaTime * GlowSpeed);
                    if (sprite.scale.x < 1.0f)
                    {
                        sprite.scale = Vector3.one;
                    }
                }
                break;
            case BuildingStatus.GlowUp:
                sprite.scale = new Vector3(sprite.scale.x + Time.deltaTime * GlowSpeed,
                    sprite.scale.y + Time.deltaTime * GlowSpeed,
                    sprite.scale.z + Time.deltaTime * GlowSpeed);

                // At 0.1 per second, going from 1 to 1.05 takes about half a second. The clamp to
                // 1.05, and to 1 in GlowDown, stops the scale from overshooting before the
                // direction flips.
                if (sprite.scale.x > 1.05f)
                {
                    Status = BuildingStatus.GlowDown;
                    sprite.scale = new Vector3(1.05f, 1.05f, 1.05f);
                }
                break;
            case BuildingStatus.GlowDown:
                sprite.scale = new Vector3(sprite.scale.x - Time.deltaTime * GlowSpeed,
                    sprite.scale.y - Time.deltaTime * GlowSpeed,
                    sprite.scale.z - Time.deltaTime * GlowSpeed);

                if (sprite.scale.x < 1.0f)
                {
                    Status = BuildingStatus.GlowUp;
                    sprite.scale = Vector3.one;
                }
                break;
        }
    }

    private void OnMouseEnter()
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-mouse-hover"));
    }

    private void OnMouseOver()
    {
        if (this.Status == BuildingStatus.Waiting)
        {
            Status = BuildingStatus.GlowUp;
        }
    }

    private void OnMouseUpAsButton()
    {
        Village.instance.Hint.hintTitle.text = I2.Loc.LocalizationManager.GetTermTranslation(HintName + "name");
        Village.instance.Hint.hintDescription.text = I2.Loc.LocalizationManager.GetTermTranslation(HintName + "text");
        Village.instance.Hint.hintSprite.SetSprite(HintSprite);
        Utils.ShowDialog(Village.instance.Hint.formHint);
    }

    private void OnMouseExit()
    {
        Status = BuildingStatus.Waiting;
    }
}
