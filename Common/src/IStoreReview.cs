/*
 * Contract for requesting a store review, with a millisecond delay that defaults to zero.
 */
namespace Common
{
    public interface IStoreReview
    {
        public bool RequestReview(int milliSecondsDelay = 0);
    }


}
