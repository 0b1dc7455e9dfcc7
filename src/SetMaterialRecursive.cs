/*
 * At Start, if a material is set and the platform mask matches, replaces every material slot on
 * every MeshRenderer in this object and all its descendants.
 */
using UnityEngine;

namespace SylaLio
{
    public class SetMaterialRecursive : MonoBehaviour
    {
        public PlateformMask targetPlatforms;

        public Material matToSet;
        // Start is called before the first frame update
        void Start()
        {
            if(matToSet != null && targetPlatforms.IsConform())
            {
                SetMat(transform);
            }
        }

        void SetMat(Transform t)
        {
            MeshRenderer m = t.GetComponent<MeshRenderer>();
            if(m)
            {
                // The array is filled and then assigned back, because changing elements of the
                // returned array alone does not update the renderer.
                Material[] mat = m.materials;
                for (int i = 0; i < m.materials.Length; i++)
                {
                    mat[i] = matToSet;
                }

                m.materials = mat;
            }

            // Depth-first recursion over all children, inactive ones included.
            foreach (Transform item in t)
            {
                SetMat(item);
            }
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
