namespace Com.Google.Android.Gms.Common.Api {
    /// <summary>
    /// Callback type receiving a finished result of type R.
    /// </summary>
    public interface ResultCallback<R> where R : Result {
        /**
         * Called when the {@link Result} is ready.
         *
         * @param result the result requested
         */
        void onResult(R result);
    }
}
