/*
 * Declares the logging vocabulary: icons, levels and action types, plus the handler signature that
 * takes a source and a LogMessage.
 */
using Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Common.LogTools {
	#region Enumeration du log
	/// <summary>
	/// Every value is a multiple of 256, from 256 to 6144, so the low eight bits are always zero.
	/// </summary>
	public enum LogIcon {
		Default=256,
		KeyUpdatingIncomingEvent=512,
		PropertyUpdatingIncomingEvent=768,
		DeletingIncomingEvent=1024,
		InsertingIncomingEvent=1280,
		UpdatingIncomingEvent=1536,
		TimeBasedIncomingEvent=1792,
		InsertingTreeOutgoingNodeAction=2048,
		InsertingLinkOutgoingNodeAction=2304,
		InsertingOnlyOutgoingNodeAction=2560,
		InsertingHeapOutgoingNodeAction=2816,
		UpdatingTreeOutgoingNodeAction=3072,
		UpdatingLinkOutgoingNodeAction=3328,
		UpdatingOnlyOutgoingNodeAction=3584,
		UpdatingHeapOutgoingNodeAction=3840,
		DeletingOutgoingNodeAction=4096,
		WarningMessage=4352,
		ErrorMessage=4608,
		InfoMessage=4864,
		TreeKeyEvaluator=5120,
		KeyKindEvaluator=5376,
		FieldEvaluator=5632,
		StateEvaluator=5888,
		Performances=6144
	}

	/// <summary>
	/// Implicit values run 0 to 5, from CodeError to CodeDebug.
	/// </summary>
	public enum LogLevel : int {
		CodeError,
		DsetaError,
		Warning,
		AdminInfo,
		DsetaDebug,
		CodeDebug
	}

	/// <summary>
	/// Values are multiples of 16 below 64, so they use only bits 4 and 5.
	/// </summary>
	public enum LogActionType:int{
		Message=16,
		Indent=32,
		Unindent=48
	}
	#endregion


	/// <summary>
	/// Délégué du LogWritter.
	/// </summary>
	public delegate void WriterHandler(object source, LogMessage msg);

}
