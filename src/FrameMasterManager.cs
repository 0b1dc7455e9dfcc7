/*
 * Tracks every FrameMaster in a static list and, each frame, turns a release of the input button
 * named after a FrameMaster's GameObject into a focus request through FrameMaster.focusOnTarget,
 * unless a transition is running. With useMaterialDecoil on, Start gives each listed FrameMaster's
 * UI subtree its own image and text material tagged with its list index, and Update publishes
 * every FrameMaster's move vector as a global shader array in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using SylaLio;
using UnityEngine.UI;
namespace SylaLio
{
public class FrameMasterManager : Singleton<FrameMasterManager>
{
  public static List<FrameMaster> fms = new List<FrameMaster>() ;
  public bool useMaterialDecoil;
   void Start()
  {
    if (!useMaterialDecoil) return;
    Shader imageShader= Shader.Find("SylaLio/UI/OffsetbyIndex");
    Shader textShader = Shader.Find("SylaLio/UI/TextOffsetByIndex");

    if (imageShader != null&&imageShader.name == "SylaLio/UI/OffsetbyIndex" && textShader!=null && textShader.name == "SylaLio/UI/TextOffsetByIndex" )
    {
      for(int i=0;i<fms.Count;i++)
      {
        Material mI = new Material(imageShader);
        mI.name = fms[i].name + "_" + i;
        // _Index is the list position, so each material reads the entry of _FrameMasterDecoils
        // that Update fills for the same FrameMaster; FrameMasters added to the list after Start
        // get no material.
        mI.SetInt("_Index", i);
        Material mText = new Material(textShader);
        mText.name = fms[i].name + "_" + i;
        mText.SetInt("_Index", i);
        SetMaterialRecursively(fms[i].transform, mI, mText);
      } 
    }
    else Debug.Log("wrong shader found : " + (imageShader != null ? imageShader.name : "null") + "/" + (textShader != null ? textShader.name : "null"));
  }
  void SetMaterialRecursively(Transform root, Material mI, Material mText)
  {
    Image i = root.GetComponent<Image>();
    if (i) i.material = mI;
    else
    {
      Text t = root.GetComponent<Text>();
      if (t) t.material = mText;
      else
      {
        RawImage ri = root.GetComponent<RawImage>();
        if (ri) ri.material = mI;
      }
    }
    foreach (Transform c in root) SetMaterialRecursively(c, mI, mText);
  }
   void Update()
  {
    List<Vector4> decoils = new List<Vector4>();
    foreach(FrameMaster f in fms){ decoils.Add(f.move);

      if (f && InputManager.GetButton(f.gameObject.name, ButtonState.released) && FrameMaster.focusOnTarget != null && FrameMaster.transiting == false)
      {
        FrameMaster.focusOnTarget(f, f.wayIn);
      }
    }

    if (!useMaterialDecoil) return;
    Shader.SetGlobalInt("_FrameMasterCount", decoils.Count );
    Shader.SetGlobalVectorArray("_FrameMasterDecoils", decoils);
  }
}
}
