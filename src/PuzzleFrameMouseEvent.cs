/*
 * Specializes GenericMouseEvent for PuzzleFrame targets, adding no members.
 */
using EduUtils.Events;

public class PuzzleFrameMouseEvent : GenericMouseEvent<PuzzleFrame>
{
}
