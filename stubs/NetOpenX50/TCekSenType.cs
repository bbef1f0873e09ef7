// Stand-in for the ERP API's cheque/bill kind enum.
namespace NetOpenX50
{
    public enum TCekSenType
    {
        /// <summary>Received cheque.</summary>
        csMCEK = 0,
        /// <summary>Received bill.</summary>
        csMSEN = 1,
        /// <summary>Given cheque.</summary>
        csBCEK = 2,
        /// <summary>Given bill.</summary>
        csBSEN = 3,
        csKKTD = csMCEK,
        csKKTK = csBCEK,
        csACEK = csMSEN,
        csACEC = csBSEN,
    }
}
