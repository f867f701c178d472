namespace GalveVio
{
    public class GBLConfigInfo
    {
        /// <summary>
        /// Screen refresh interval, default 1000; the setter accepts any value unchecked.
        /// </summary>
        private int _UpdateInterval = 1000;
        public int UpdateInterval
        {
            get
            {
                return _UpdateInterval;
            }
            set
            {
                _UpdateInterval = value;
            }
        }
    }
}
