/*
 * The equipment catalogue: every item of every kind in XML/Equipment. Item ids are grouped by
 * hundreds per kind (1xx racquet, 2xx jersey, 3xx pant, 4xx shoe), as the starter items 100 to 400.
 */
using System.Collections.Generic;

public class EquipmentManager
{
	public static readonly EquipmentManager instance = new EquipmentManager();

	public List<EquipmentDetail> InitCompleteEquipmentList()
	{
		List<EquipmentDetail> equipmentList = new List<EquipmentDetail>();
		EquipmentContainer container = XMLController.LoadByResources<EquipmentContainer>("XML/Equipment");

		foreach (Equipment equipment in container.equipmentList)
		{
			equipmentList.AddRange(equipment.equipmentIDList);
		}
		return equipmentList;
	}
}
