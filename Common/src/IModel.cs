/*
 * Contract for a named model with 32-bit and 64-bit IDs and a list of child models, so models can
 * nest.
 */
using System.Collections.Generic;


namespace Common
{
    public interface IModel
    {
        string Name { get; set; }

        int ID { get; set; }

        long ID64 { get; set; }

        List<IModel> Items { get; set; }
    }
}
