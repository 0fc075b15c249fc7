// Stand-in of Cinemachine: the FreeLook camera's orbit axes, whose maximum speeds the player sets.
using UnityEngine;

namespace Cinemachine
{
    public struct AxisState
    {
        public float m_MaxSpeed;
    }

    public class CinemachineFreeLook : MonoBehaviour
    {
        public AxisState m_XAxis, m_YAxis;
    }
}
