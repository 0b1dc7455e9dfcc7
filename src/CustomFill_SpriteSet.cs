using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SylaLio;

namespace SylaLio
{
	/// <summary>
	/// Fill image that also swaps its sprite to match the fill level; spriteFill is indexed by the
	/// remapped value.
	/// </summary>
	public class CustomFill_SpriteSet:CustomFillImage
	{
		public MathApprox approx;
		public List<Sprite> spriteFill;
		void Start()
		{
		}

		override public float remapedFillAmount
		{
			get
			{
				if (!i)
				{
					i = GetComponent<Image>();
				}
				return maths.Remap(i.fillAmount, min , max, oldmin, oldmax);
			}
			set
			{
				_remapedFillAmount = value;
				if (spriteFill.Count <= 0)
					return;
				if (!i)
				{
					i = GetComponent<Image>();
				}
				i.fillAmount = Mathf.Clamp01(maths.Remap(value, oldmin, oldmax, min, max));
				// With 5 sprites and a fill of 0.5, the index is 0.5 * 4 = 2; a fill of 1 picks
				// the last sprite.
				i.sprite = spriteFill[(i.fillAmount * (spriteFill.Count-1)).ToInt(approx)];
			}
		}

	}
}
