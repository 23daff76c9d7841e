/*
 * Holds an overlay name and number together, set once in the constructor and read-only afterwards.
 */
namespace mmToDxf
{
    public class overlayPos
    {
        private string _name;
        /// <summary>
        /// The -1 default is always overwritten by the constructor.
        /// </summary>
        private int _no = -1;

        public overlayPos(string overlayName, int overlayNo)
        {
            _name = overlayName;
            _no = overlayNo;
        }

        public string name
        {
            get { return _name; }
        }
        public int number
        {
            get { return _no; }
        }
    }
}
