// Stand-in for the FinalIK plug-in's AimIK: holds the solver's settings; no IK is solved.
using System;
using UnityEngine;

namespace RootMotion.FinalIK {
    public class AimIK : MonoBehaviour {
        public IKSolverAim solver = new IKSolverAim();
    }

    [Serializable]
    public class IKSolverAim {
        public Transform target;
        public Transform transform;
        public Vector3 axis = Vector3.forward;
    }
}
