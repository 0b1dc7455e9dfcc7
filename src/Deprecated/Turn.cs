/*
 * Spins its GameObject each frame about its local axes at XTurn, YTurn and ZTurn degrees per
 * second.
 */
using UnityEngine;

namespace SylaLio.Deprecated
{
    public class Turn : MonoBehaviour
    {
        public float XTurn , YTurn , ZTurn;
        void Start()
        {

        }
        void LateUpdate()
        {
            transform.Rotate(new Vector3(XTurn * Time.deltaTime, YTurn * Time.deltaTime , ZTurn * Time.deltaTime));
        }
    }
}
