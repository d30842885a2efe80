/*
 * Gives dwarf objects mouse events that report the clicked Dwarf to DwarfGame.
 */
using UnityEngine;
using EduUtils.Events;

public class DwarfMouseEvent : GenericMouseEvent<Dwarf>
{
}
