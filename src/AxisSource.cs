using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class AxisSource {

    [SerializeField]
    protected float value = 0f;
    [SerializeField]
    protected float multiplier = 1.0f;

    #region Serialized Properties

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <value>The value.</value>
    public float Value
    {
        get { return this.value; }
    }

    /// <summary>
    /// Gets or sets the multiplier.
    /// </summary>
    /// <value>The multiplier.</value>
    [XmlAttribute("multiplier")]
    public float Multiplier
    {
        get { return multiplier; }
        set { multiplier = value; }
    }

    #endregion

    /// <summary>
    /// Load this instance.
    /// </summary>
    public virtual void Load()
    {

    }

    /// <summary>
    /// Update the specified active.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public virtual void Update(bool active = true)
    {

    }
}
