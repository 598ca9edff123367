/*
 * Lets LeanTween alpha and scale tweens drive a tk2dSprite, tk2dTextMesh or TextMeshPro directly.
 * Each overload must be chained after the tween is created, because it switches on the
 * descriptor's type. It takes the start value from the component's current value, installs an
 * update callback that writes each tweened float into the component, and turns the tween into a
 * plain callback. Text meshes take only alpha, while sprites also take uniform or single-axis
 * scale. A null component or any other tween type throws a UnityException.
 */
using UnityEngine;

public static class LeanTweenExtension
{
	/// <summary>
	/// Applies the tweened value directly to the component
	/// and overrides the onUpdateFloat action because tk2dSprite do not use Sprite material.
	/// </summary>
	public static LTDescr setSprite (this LTDescr ltdescr, tk2dTextMesh sprite)
	{
		if (sprite == null) throw new UnityEngine.UnityException ("LeanTween.setSprite(): no sprite provided");
		
		switch (ltdescr.type)
		{
		case TweenAction.ALPHA:
			// The start alpha comes from the current color, so the fade runs from whatever the
			// text shows now.
			ltdescr.setFrom(new Vector3(sprite.color.a, 0f,0f));                   
			ltdescr.setOnUpdate((float alpha, object tk2dspr) => {
				Color c = ((tk2dTextMesh)tk2dspr).color;
				c.a = alpha;
				((tk2dTextMesh)tk2dspr).color = c; }, sprite);
				break;
		default:
			throw new UnityEngine.UnityException ("LeanTween.setSprite(): action not yet supported " + ltdescr.type);
		}
		
		// Clearing onUpdateFloat and switching to CALLBACK stops LeanTween from applying its own
		// alpha to the object, so only the callback above writes the value.
		ltdescr.onUpdateFloat = null;
		ltdescr.type = TweenAction.CALLBACK;
		return ltdescr;
	}
	public static LTDescr setSprite (this LTDescr ltdescr, TMPro.TextMeshPro sprite)
	{
		if (sprite == null) throw new UnityEngine.UnityException ("LeanTween.setSprite(): no sprite provided");
		
		switch (ltdescr.type)
		{
		case TweenAction.ALPHA:
			ltdescr.setFrom(new Vector3(sprite.color.a, 0f,0f));                   
			ltdescr.setOnUpdate((float alpha, object tk2dspr) => {
				Color c = ((TMPro.TextMeshPro)tk2dspr).color;
				c.a = alpha;
				((TMPro.TextMeshPro)tk2dspr).color = c; }, sprite);
				break;
		default:
			throw new UnityEngine.UnityException ("LeanTween.setSprite(): action not yet supported " + ltdescr.type);
		}
		
		ltdescr.onUpdateFloat = null;
		ltdescr.type = TweenAction.CALLBACK;
		return ltdescr;
	}
	public static LTDescr setSprite(this LTDescr ltdescr, tk2dSprite sprite)
	{
		if (sprite == null) throw new UnityEngine.UnityException("LeanTween.setSprite(): no sprite provided");
		
		switch (ltdescr.type)
		{
		case TweenAction.ALPHA:
			ltdescr.setFrom(new Vector3(sprite.color.a, 0f,0f));                   
			ltdescr.setOnUpdate((float alpha, object tk2dspr) => {
				Color c = ((tk2dSprite)tk2dspr).color;
				c.a = alpha;
				((tk2dSprite)tk2dspr).color = c; }, sprite);
				break;
		case TweenAction.SCALE:
			ltdescr.setFrom(sprite.scale);
			// The other axes are read from the sprite on every update, so x and y follow the tween
			// while z keeps its current value.
			ltdescr.setOnUpdate((float scale, object tk2dspr) => {
				((tk2dSprite)tk2dspr).scale = new Vector3(scale, scale, sprite.scale.z); }, sprite);
				break;
		case TweenAction.SCALE_X:
			ltdescr.setFrom(sprite.scale);
			ltdescr.setOnUpdate((float scale, object tk2dspr) => {
				((tk2dSprite)tk2dspr).scale = new Vector3(scale, sprite.scale.y, sprite.scale.z); }, sprite);
				break;
		case TweenAction.SCALE_Y:
			ltdescr.setFrom(new Vector3(sprite.scale.y, 0f, 0f));
			ltdescr.setOnUpdate((float scale, object tk2dspr) => {
				((tk2dSprite)tk2dspr).scale = new Vector3(sprite.scale.x, scale, sprite.scale.z); }, sprite);
				break;
		case TweenAction.SCALE_Z:
			ltdescr.setFrom(new Vector3(sprite.scale.z, 0f, 0f));                   
			ltdescr.setOnUpdate((float scale, object tk2dspr) => {
				((tk2dSprite)tk2dspr).scale = new Vector3(sprite.scale.x, sprite.scale.y, scale); }, sprite);     
			break;
		default:
			throw new UnityEngine.UnityException("LeanTween.setSprite(): action not yet supported " + ltdescr.type);
		}
		
		ltdescr.onUpdateFloat = null;
		ltdescr.type = TweenAction.CALLBACK;
		return ltdescr;
	}
	/// <summary>
	/// Uses the tk2dSprite on the tweened object itself, and throws when the tween has no transform
	/// or the transform has no such component.
	/// </summary>
	public static LTDescr setSprite(this LTDescr ltdescr)
	{
		if (ltdescr.trans == null) throw new UnityEngine.UnityException("LeanTween.setSprite(): no gameobject set");
		tk2dSprite sprite = ltdescr.trans.GetComponent<tk2dSprite>();
		if (sprite == null) throw new UnityEngine.UnityException("LeanTween.setSprite(): no sprite component found");
		return setSprite(ltdescr, sprite);
	}
}
