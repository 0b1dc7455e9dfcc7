/*
 * Writes each vertex position of meshRef into that mesh's vertex colors, taken as an offset from
 * the bounds minimum and scaled by the bounds size, when run from the component's context menu.
 * meshRef falls back to the sibling MeshFilter's shared mesh, and meshToCopy falls back to
 * meshRef. The two meshes are compared only by vertex count, and a mismatch just logs both counts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SylaLio
{
    public class AssignlocalVertexPosToColo : MonoBehaviour {

        public Mesh meshRef;

        public Mesh meshToCopy;


        [ContextMenu("Assign local vertex pos to color")]
        void Assign () 
        {
            if (
                !meshRef
            )
            {
                // This edits the shared mesh asset, so the new colors show on every object that
                // uses it.
                meshRef = GetComponent<MeshFilter>().sharedMesh;
            }

            if (
                !meshRef
            )
            {
                return;
            }

            if ( meshToCopy == null )
            {
                meshToCopy = meshRef;
            }

            // meshToCopy plays no other part; only its vertex count gates the write.
            if (meshToCopy.vertices.Length == meshRef.vertices.Length)
            {
                // The stored bounds are used as they are, with no recalculation here.
                Vector3 min = meshRef.bounds.min;
                Vector3 max = meshRef.bounds.max;

                Debug.Log(
                    min.x + " -> " + max.x + "\n" +
                    min.y + " -> " + max.y + "\n" +
                    min.z + " -> " + max.z
                );

                List<Color> cols = new List<Color>();
                // A flat axis (zero extent, as on a plane) is divided by 1, so its channel is 0.
                Vector3 size = max - min;
                size = new Vector3(size.x == 0 ? 1 : size.x, size.y == 0 ? 1 : size.y, size.z == 0 ? 1 : size.z);

                for (int i = 0, curCount = meshRef.vertices.Length; i != curCount; i++)
                {
                    Vector3 col = ( meshRef.vertices[i] - min ).divide( size );
                    // Channels are swizzled: red takes x, green takes z and blue takes y, and
                    // alpha is fixed at 1. Example: col (0.5, 0.25, 1) becomes Color(0.5, 1, 0.25,
                    // 1).
                    cols.Add( new Color(col.x, col.z, col.y, 1) );
                }

                meshRef.SetColors(cols);
                meshRef.MarkModified();
                // Passing false keeps the CPU-side copy, so the mesh stays readable and editable
                // after the upload.
                meshRef.UploadMeshData(false);
                SaveMesh();
            }
            else
            {
                Debug.Log(meshToCopy.vertices.Length + " != " + meshRef.vertices.Length );
            }
        }

        void SaveMesh()
        {
        }
    }
}
