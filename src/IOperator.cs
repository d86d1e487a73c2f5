/*
 * Two callbacks, Stay and Exit, each given the target GameObject.
 */
using UnityEngine;

public interface IOperator
{
    void Stay(GameObject target);

    void Exit(GameObject target);
}
