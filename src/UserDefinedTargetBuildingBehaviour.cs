/*
 * Empty subclass that takes all behaviour from UserDefinedTargetBuildingAbstractBehaviour.
 */
using UnityEngine;

public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{

}
