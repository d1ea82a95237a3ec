/*
 * Switches an orbit camera on or off and points it at one target from a configured list, chosen by
 * id, so that only that target's object is shown. Awake stores this component as the static
 * instance, records the controller's starting offset, turns the view off and hides every target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrbitManager : MonoBehaviour
{
    [Serializable]
    public class TargetElement
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private Vector3 offset;
        [SerializeField]
        private Transform target;
        public int Id { get { return this.id; } }
        public Vector3 Offset { get { return this.offset; } }
        public Transform Target { get { return this.target; } }
    }
    private static OrbitManager instance;
    [SerializeField]
    private OrbitCameraController controller;
    [SerializeField]
    private List<TargetElement> targets;
    private TargetElement currentTarget;
    private Vector3 defaultOffset;

    public static OrbitManager Instance { get { return OrbitManager.instance; } }

    private void Awake()
    {
        OrbitManager.instance = this;
        this.Init();
    }

    private void Init()
    {
        // Recorded before any target can override it, so targets with a zero offset fall back to
        // it.
        this.defaultOffset = this.controller.targetOffset;
        this.Toggle(false);
        // Needed because currentTarget is still null during the Toggle(false) above, so that call
        // hides nothing.
        this.targets.ForEach(t => t.Target.gameObject.SetActive(false));
    }

    public void Toggle(bool enabled, int id = 0)
    {
        if (!this.controller)
        {
            return;
        }
        this.controller.enabled = enabled;
        this.controller.camera.enabled = enabled;
        // Hides the previous target on every call, including a direct switch from one id to
        // another.
        if (this.currentTarget != null)
        {
            this.currentTarget.Target.gameObject.SetActive(false);
        }
        if (enabled)
        {
            this.currentTarget = this.targets.FirstOrDefault(t => t.Id == id);
            // An unknown id turns the orbit view off rather than leave it on without a target.
            if (this.currentTarget == null)
            {
                // In this nested call currentTarget is already null, so it only disables the
                // controller and camera.
                this.Toggle(false);
                return;
            }
            this.currentTarget.Target.gameObject.SetActive(true);
            // A zero offset means no override.
            if (this.currentTarget.Offset != Vector3.zero)
            {
                this.controller.targetOffset = this.currentTarget.Offset;
            }
            else
            {
                this.controller.targetOffset = this.defaultOffset;
            }
        }
    }
}
