/*
 * Declares a DataSet subclass that adds no members of its own.
 */
using System.Data;

namespace INTEX.DataBase
{
    public class SETINTEXDB : DataSet
    {
    }
}
