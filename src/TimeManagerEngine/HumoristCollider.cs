/*
 * Lets a humorist occupy a production building through trigger contact. Entering claims the
 * building's CurrentHumorist slot only when it is empty, and leaving clears the slot only when
 * this unit still holds it, so a second humorist never displaces or releases the first.
 */
using UnityEngine;

namespace TimeManagerEngine
{
public class HumoristCollider : MonoBehaviour {

    public Humorist m_UnitReference;

    void OnTriggerEnter(Collider other)
    {
        var productionBuilding = other.gameObject.GetComponent<ProductionBuilding>();

        if (productionBuilding == null)
        {
            return;
        }

        if (productionBuilding.CurrentHumorist == null)
        {
            productionBuilding.CurrentHumorist = m_UnitReference;
        }
    }

    void OnTriggerExit(Collider other)
    {
        var productionBuilding = other.gameObject.GetComponent<ProductionBuilding>();

        if (productionBuilding == null)
        {
            return;
        }

        if (productionBuilding.CurrentHumorist == null)
        {
            return;
        }

        if (productionBuilding.CurrentHumorist == m_UnitReference)
        {
            productionBuilding.CurrentHumorist = null;
        }
    }
	}
}
