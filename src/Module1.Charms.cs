using System;
using System.Collections.Generic;

partial class Module1
{
    // The charm generator steps a state from 1 to 65362 to the next by multiplying modulo 65363.
    // With this multiplier every row pair of the shipped tables gives its best charm early in the
    // walk of FindTwoSkillCharms.
    internal const int rnd_modulus = 65363;
    const long rnd_multiplier = 31337;
    const long rnd_inverse = 52164; // rnd_multiplier * rnd_inverse is 1 modulo 65363

    static internal int rnd(int x)
    {
        return (int)(x * rnd_multiplier % rnd_modulus);
    }

    /// <summary>
    /// Steps one state back, so rnd(reverse_rnd(x)) is x again.
    /// </summary>
    static unsafe internal int reverse_rnd(int x)
    {
        return (int)(x * rnd_inverse % rnd_modulus);
    }

    /// <summary>
    /// One generation of charm type t. n picks the first skill's row and the state after n its
    /// amount within the row's min..max. The state two steps after r picks the second skill's
    /// row, and the next two states give its amount and the slots: at most 2 for type 1, 3 from
    /// type 2. Rows are given as offsets into the tables.
    /// </summary>
    static internal void GenerateCharm(uint t, int n, int r, out int row1, out int amount1,
        out int row2, out int amount2, out uint slots)
    {
        byte[] table1 = StaticData.skill1_table[t];
        sbyte[] table2 = StaticData.skill2_table[t];

        row1 = n % (table1.Length / 3) * 3;
        amount1 = table1[row1 + 1] + rnd(n) % (table1[row1 + 2] - table1[row1 + 1] + 1);

        int m = rnd(rnd(r));
        row2 = m % (table2.Length / 3) * 3;
        m = rnd(m);
        amount2 = table2[row2 + 1] + m % (table2[row2 + 2] - table2[row2 + 1] + 1);
        slots = (uint)(rnd(m) % (t == 1 ? 3 : 4));
    }

    /// <summary>
    /// True when the generation gives exactly the charm's slots and its skills in order with their
    /// amounts. A skill whose amount comes out 0 is left off the generated charm.
    /// </summary>
    static unsafe internal bool CanGenerate2SkillCharm(uint type, int n, int r, Charm charm)
    {
        int row1, amount1, row2, amount2, i = 0;
        uint slots;

        GenerateCharm(type, n, r, out row1, out amount1, out row2, out amount2, out slots);

        if (slots != charm.num_slots)
            return false;
        if (amount1 != 0 && !HasSkillAt(charm, i++, StaticData.skill1_table[type][row1], amount1))
            return false;
        if (amount2 != 0 && !HasSkillAt(charm, i++, (byte)StaticData.skill2_table[type][row2], amount2))
            return false;

        return i == charm.abilities.Count;
    }

    static bool HasSkillAt(Charm charm, int i, int static_index, int amount)
    {
        return i < charm.abilities.Count && charm.abilities[i].ability.static_index == static_index &&
            charm.abilities[i].amount == amount;
    }

    /// <summary>
    /// When both amounts are positive, adds the generated charm to charms[slots] once, packed as
    /// (first amount &lt;&lt; 16) | second amount. True when it is the best charm that the two rows
    /// give in this type: both amounts at their rows' max, with the most slots.
    /// </summary>
    static unsafe internal bool TryTwoSkillCharm(uint type, int n, int r, List<UInt32>[] charms)
    {
        int row1, amount1, row2, amount2;
        uint slots;

        GenerateCharm(type, n, r, out row1, out amount1, out row2, out amount2, out slots);

        if (amount1 > 0 && amount2 > 0)
        {
            UInt32 packed = ((UInt32)amount1 << 16) | (UInt32)amount2;
            if (!charms[slots].Contains(packed))
                charms[slots].Add(packed);
        }

        return amount1 == StaticData.skill1_table[type][row1 + 2] &&
            amount2 == StaticData.skill2_table[type][row2 + 2] && slots == (type == 1 ? 2 : 3);
    }
}
