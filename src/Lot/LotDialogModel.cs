/*
 * Data LotDialog reads: the draw type, the held currency count, a description and the cost.
 */
namespace Lot
{
	public class LotDialogModel : BaseDialogModel
	{
		public enum TYPE_LOT
		{
			FREE,
			GEM1,
			GEM10,
			HAPPAR1,
			HAPPAR10
		}

		public LotDialogModel.TYPE_LOT lotType;

		public int haveCount;

		public string description;

		public int useCount;
	}
}
