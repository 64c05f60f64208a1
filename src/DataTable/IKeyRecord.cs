/*
 * Contract for records identified by a read-only string key.
 */
using System;

namespace Framework.DataTable
{
    public interface IKeyRecord
    {
       String Key { get; }
    }
}
