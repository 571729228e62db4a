/*
 * Computes battle numbers from stats and keeps no state of its own. For a player attack, each
 * vanish-and-combo record in a PlayerAtkCount goes through DamageCalc first. That step applies
 * buffed attack, element multipliers, half the enemy's defence and the enemy's damage cuts. The
 * block-power buffs for the record's colour then scale it, the results are summed, and the total
 * is scaled once by the enemy-specific advantage rate. Pink records deal no damage and feed
 * Heal4PlayerAtk instead, while Damage4EnemyAtk runs the mirror formula for an enemy hitting the
 * player using the same GetExt and AttrRelation helpers.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

namespace PuzzleGame
{
    public static class AtkCalc
    {
        /// <summary>
        /// Only the records stored under the given colour count. With no entry for that colour the
        /// sum stays 0, and the rate leaves it 0. The cast to int after the advantage rate
        /// truncates, so 101 damage at rate 1.25 gives 126.
        /// </summary>
        public static int Damege4PlayerAtkColor(PlayerStatusData player, EnemyStatusData enemy, PlayerAtkCount counter, BlockColor color)
        {
            var damage = 0;
            if (counter.Dict.ContainsKey(color) == true)
            {
                List<PlayerAtkCount.AtkCount> list;
                list = counter.Dict[color];
                list.ForEach((PlayerAtkCount.AtkCount count) =>
                {
                    var tmpdamace = DamageCalc(player, enemy, count);
                    tmpdamace = AtkCalc.CalcBuff4BlockPower(player, tmpdamace, (int)color);
                    damage = damage + tmpdamace;
                });
            }
            //属性相性
            var rate = AdvantageDamageRate(player, enemy.id);
            damage = (int)(damage * rate);
            return damage;
        }

        /// <summary>
        /// Same sum as Damege4PlayerAtkColor but across every colour. Each record's own color picks
        /// its block-power buffs, and the advantage rate is applied once to the grand total rather
        /// than per record.
        /// </summary>
        public static int Damege4PlayerAtk(PlayerStatusData player, EnemyStatusData enemy, PlayerAtkCount counter)
        {
            var damage = 0;
            foreach (var kv in counter.Dict)
            {

                kv.Value.ForEach((PlayerAtkCount.AtkCount count) =>
                {
                    var tmpdamace = DamageCalc(player, enemy, count);
                    tmpdamace = AtkCalc.CalcBuff4BlockPower(player, tmpdamace, (int)count.color);
                    damage = damage + tmpdamace;
                });
            }
            //属性相性
            var rate = AtkCalc.AdvantageDamageRate(player, enemy.id);
            damage = (int)(damage * rate);
            return damage;
        }

        /// <summary>
        /// The three slots are checked in order, so if one enemy id is in more than one slot the
        /// first slot's rate wins; with no match the rate is 1. float.Parse reads the server's dot
        /// decimal point in the invariant culture and throws on text it cannot read.
        /// </summary>
        private static float AdvantageDamageRate(PlayerStatusData player, int enemyId)
        {
            if (player.advantageEnemy1 == enemyId) return float.Parse(player.rateAdvantage1, System.Globalization.CultureInfo.InvariantCulture);
            if (player.advantageEnemy2 == enemyId) return float.Parse(player.rateAdvantage2, System.Globalization.CultureInfo.InvariantCulture);
            if (player.advantageEnemy3 == enemyId) return float.Parse(player.rateAdvantage3, System.Globalization.CultureInfo.InvariantCulture);
            return 1.0f;
        }

        /// <summary>
        /// With matching buffs the original damage is replaced, not added to. Each buff contributes
        /// damage times its blockPower percent, integer-divided on its own, and those parts are
        /// summed. For 50 damage and buffs of 150 and 120 the result is 75 + 60 = 135, and 7 damage
        /// at 150 gives 10. With no buff for the colour the damage passes through unchanged.
        /// </summary>
        private static int CalcBuff4BlockPower(PlayerStatusData player, int damage, int blockColor)
        {
            IEnumerable<BuffStatusData> targets;
            targets = (from buff in player.buff
                       where buff.targetBlock == blockColor
                       select buff);

            if (targets != null && targets.Count() > 0)
            {
                return targets.Sum(buff => (damage * buff.blockPower) / 100);
            }
            return damage;
        }

        /// <summary>
        /// Only pink records heal, each starting from the buffed heal stat, and each record's
        /// amount is rounded up separately before summing; without pink records the result is 0.
        /// The vanish factor grows 10% per block beyond three and the combo factor 10% per combo
        /// beyond the first. So 8 blocks at combo 1 with heal 100 give 100 * 1.5 * 1 = 150.
        /// </summary>
        public static int Heal4PlayerAtk(PlayerStatusData player, PlayerAtkCount counter)
        {
            var heal = 0;
            if (counter.Dict.ContainsKey(BlockColor.PINK) == true)
            {
                counter.Dict[BlockColor.PINK].ForEach((PlayerAtkCount.AtkCount count) =>
                {
                    //攻撃消した数
                    var vanish = 1 + ((count.vanishCount - 3) * 0.1f);
                    //コンボ数
                    var combo = 1 + ((count.combo - 1) * 0.1f);
                    //倍率
                    var baseHeal = AtkCalc.GetExtHeal(player);
                    var tmpHeal = baseHeal * (vanish * combo);
                    heal = heal + Mathf.CeilToInt(tmpHeal);
                });
            }
            return heal;
        }

        /// <summary>
        /// An enemy attack takes the enemy's buffed attack minus half the player's buffed defence
        /// and multiplies it by AttrRelationPlayer. The result is rounded up and floored at 1
        /// before the player's cuts come off. With attack 100, defence 40 and relation 1.5 this
        /// gives (100 - 20) * 1.5 = 120.
        /// </summary>
        public static int Damage4EnemyAtk(EnemyStatusData enemy, PlayerStatusData player)
        {
            var atk = AtkCalc.GetExtAtk4Enemy(enemy);
            var def = AtkCalc.GetExtDef(player);
            float f_atk = atk;
            float f_def = def / 2f;

            var damage = Mathf.Max(1, Mathf.CeilToInt((f_atk - f_def) * AtkCalc.AttrRelationPlayer(enemy, player)));


            //damage cut
            var damageCutObjs = player.buff.Where(data => data.damageCut > 0).ToList();
            var damageCut = damageCutObjs.Sum(data => data.damageCut);

            var damageCutRateObjs = player.buff.Where(data => data.damageCutRate > 0).ToList();
            var damageCutRate = damageCutRateObjs.Sum(data => (data.damageCutRate * damage) / 100);

            damageCut = damageCut + damageCutRate;

            // The final floor keeps every hit at 1 or more, however large the cuts.
            return Mathf.Max(1, damage - damageCut);
        }

        /// <summary>
        /// Pink returns 0 here because it heals instead. AttrRelationBlock (player element matching
        /// the block colour) and the vanish and combo factors scale the attack before defence is
        /// subtracted. AttrRelationEnemy4Block (block colour against enemy element) scales the
        /// result afterwards. Example: attack 100, red blocks, fire player, 3 blocks at combo 1,
        /// enemy defence 60 and natural element. That gives 100 * 1.5 = 150, minus 30 is 120, times
        /// 1.5 is 180, and then the enemy's buff cuts apply as in Damage4EnemyAtk.
        /// </summary>
        private static int DamageCalc(PlayerStatusData player, EnemyStatusData enemy, PlayerAtkCount.AtkCount counter)
        {
            if (counter.color == BlockColor.PINK) return 0;

            var relation_enemy = AtkCalc.AttrRelationEnemy4Block(counter.color, enemy);
            var relation_block = AtkCalc.AttrRelationBlock(counter.color, player);

            //攻撃消した数
            var vanish = 1 + ((counter.vanishCount - 3) * 0.1f);
            //コンボ数
            var combo = 1 + ((counter.combo - 1) * 0.1f);

            var atk = AtkCalc.GetExtAtk(player);
            var def = AtkCalc.GetExtDef4Enemy(enemy);
            float f_atk = atk * relation_block * (vanish * combo);
            float f_def = def / 2f;

            // A negative difference rounds to 0 or below and is lifted to 1 here, so each record
            // deals at least 1 both before and after the cuts.
            var damage = Mathf.Max(1, Mathf.CeilToInt((f_atk - f_def) * relation_enemy));


            //damage cut
            var damageCutObjs = enemy.buff.Where(data => data.damageCut > 0).ToList();
            var damageCut = damageCutObjs.Sum(data => data.damageCut);

            var damageCutRateObjs = enemy.buff.Where(data => data.damageCutRate > 0).ToList();
            var damageCutRate = damageCutRateObjs.Sum(data => (data.damageCutRate * damage) / 100);

            damageCut = damageCut + damageCutRate;

            return Mathf.Max(1, damage - damageCut);
        }

        /// <summary>
        /// Buffs and debuffs are stored as signed differences and both add; the effective value is
        /// floored at 1, and the GetExt methods below follow the same rule.
        /// </summary>
        public static int GetExtAtk(PlayerStatusData player)
        {
            var buffValue_atk = player.buff.Select(data => data.atk);
            var buffAtk = buffValue_atk.Sum();
            var debuffValue_atk = player.debuff.Select(data => data.atk);
            var debuffAtk = debuffValue_atk.Sum();
            var atk = Mathf.Max(1, player.atk + buffAtk + debuffAtk);
            return atk;
        }

        public static int GetExtDef(PlayerStatusData player)
        {
            var buffValue_def = player.buff.Select(data => data.def);
            var buffDef = buffValue_def.Sum();
            var debuffValue_def = player.debuff.Select(data => data.def);
            var debuffDef = debuffValue_def.Sum();
            var def = Mathf.Max(1, player.def + buffDef + debuffDef);
            return def;
        }

        /// <summary>
        /// The heal stat is floored at 1 like the others, so Heal4PlayerAtk never multiplies from a
        /// zero or negative base.
        /// </summary>
        public static int GetExtHeal(PlayerStatusData player)
        {
            var buffValue_heal = player.buff.Select(data => data.heal);
            var buffHeal = buffValue_heal.Sum();
            var debuffValue_Heal = player.debuff.Select(data => data.heal);
            var debuffHeal = debuffValue_Heal.Sum();
            var heal = Mathf.Max(1, player.heal + buffHeal + debuffHeal);
            return heal;
        }
        public static int GetExtAtk4Enemy(EnemyStatusData enemy)
        {
            var buffValue_atk = enemy.buff.Select(data => data.atk);
            var buffAtk = buffValue_atk.Sum();
            var debuffValue_atk = enemy.debuff.Select(data => data.atk);
            var debuffAtk = debuffValue_atk.Sum();
            var atk = Mathf.Max(1, enemy.atk + buffAtk + debuffAtk);
            return atk;
        }

        public static int GetExtDef4Enemy(EnemyStatusData enemy)
        {
            var buffValue_def = enemy.buff.Select(data => data.def);
            var buffDef = buffValue_def.Sum();
            var debuffValue_def = enemy.debuff.Select(data => data.def);
            var debuffDef = debuffValue_def.Sum();
            var def = Mathf.Max(1, enemy.def + buffDef + debuffDef);
            return def;
        }

        public static int GetExtHeal4Enemy(EnemyStatusData enemy)
        {
            var buffValue_heal = enemy.buff.Select(data => data.heal);
            var buffHeal = buffValue_heal.Sum();
            var debuffValue_Heal = enemy.debuff.Select(data => data.heal);
            var debuffHeal = debuffValue_Heal.Sum();
            var heal = Mathf.Max(1, enemy.heal + buffHeal + debuffHeal);
            return heal;
        }

        /// <summary>
        /// Compares block colour with the defender's element. Red, blue and green form a cycle: red
        /// beats natural, green beats aqua and blue beats fire, while red is halved by aqua, blue
        /// by natural and green by fire. Yellow and purple only gain 1.5, against dark and holy
        /// respectively, and never drop to 0.5. Any other colour stays at 1.
        /// </summary>
        private static float AttrRelationEnemy4Block(BlockColor color, EnemyStatusData status)
        {
            float relation = 1.0f;
            switch (color)
            {
                case BlockColor.RED:
                    if (status.attr == RalrilioAttr.NATURAL)
                    {
                        relation = 1.5f;
                    }
                    else if (status.attr == RalrilioAttr.AQUA)
                    {
                        relation = 0.5f;
                    }
                    break;
                case BlockColor.BLUE:
                    if (status.attr == RalrilioAttr.FIRE)
                    {
                        relation = 1.5f;
                    }
                    else if (status.attr == RalrilioAttr.NATURAL)
                    {
                        relation = 0.5f;
                    }
                    break;
                case BlockColor.GREEN:
                    if (status.attr == RalrilioAttr.AQUA)
                    {
                        relation = 1.5f;
                    }
                    else if (status.attr == RalrilioAttr.FIRE)
                    {
                        relation = 0.5f;
                    }
                    break;
                case BlockColor.YELLOW:
                    if (status.attr == RalrilioAttr.DARK)
                    {
                        relation = 1.5f;
                    }
                    break;
                case BlockColor.PURPLE:
                    if (status.attr == RalrilioAttr.HOLY)
                    {
                        relation = 1.5f;
                    }
                    break;
            }

            return relation;
        }

        /// <summary>
        /// Gives 1.5 when the player's element pairs with the colour: red with fire, blue with
        /// aqua, green with natural, yellow with holy and purple with dark. Otherwise the
        /// multiplier is 1.
        /// </summary>
        private static float AttrRelationBlock(BlockColor color, PlayerStatusData status)
        {
            float relation = 1.0f;
            switch (color)
            {
                case BlockColor.RED:
                    if (status.attr == RalrilioAttr.FIRE)
                    {
                        relation = 1.5f;
                    }
                    break;
                case BlockColor.BLUE:
                    if (status.attr == RalrilioAttr.AQUA)
                    {
                        relation = 1.5f;
                    }
                    break;
                case BlockColor.GREEN:
                    if (status.attr == RalrilioAttr.NATURAL)
                    {
                        relation = 1.5f;
                    }
                    break;
                case BlockColor.YELLOW:
                    if (status.attr == RalrilioAttr.HOLY)
                    {
                        relation = 1.5f;
                    }
                    break;
                case BlockColor.PURPLE:
                    if (status.attr == RalrilioAttr.DARK)
                    {
                        relation = 1.5f;
                    }
                    break;
            }

            return relation;
        }

        /// <summary>
        /// Element table keyed on the attacking enemy's element. Fire beats natural, aqua beats
        /// fire and natural beats aqua, each halved by the element that beats it. Holy and dark
        /// each deal 1.5 to the other and are never halved.
        /// </summary>
        public static float AttrRelationPlayer(EnemyStatusData enemy, PlayerStatusData player)
        {
            float relation = 1.0f;
            switch (enemy.attr)
            {
                case RalrilioAttr.FIRE:
                    if (player.attr == RalrilioAttr.NATURAL)
                    {
                        relation = 1.5f;
                    }
                    else if (player.attr == RalrilioAttr.AQUA)
                    {
                        relation = 0.5f;
                    }
                    break;
                case RalrilioAttr.AQUA:
                    if (player.attr == RalrilioAttr.FIRE)
                    {
                        relation = 1.5f;
                    }
                    else if (player.attr == RalrilioAttr.NATURAL)
                    {
                        relation = 0.5f;
                    }
                    break;
                case RalrilioAttr.NATURAL:
                    if (player.attr == RalrilioAttr.AQUA)
                    {
                        relation = 1.5f;
                    }
                    else if (player.attr == RalrilioAttr.FIRE)
                    {
                        relation = 0.5f;
                    }
                    break;
                case RalrilioAttr.HOLY:
                    if (player.attr == RalrilioAttr.DARK)
                    {
                        relation = 1.5f;
                    }
                    break;
                case RalrilioAttr.DARK: if (player.attr == RalrilioAttr.HOLY)
                    {
                        relation = 1.5f;
                    }
                    break;
            }
            return relation;
        }

        /// <summary>
        /// Uses the same table with roles swapped, keyed on the player's element against the
        /// enemy's. For the same attacker and defender elements it yields the same multiplier as
        /// AttrRelationPlayer.
        /// </summary>
        public static float AttrRelationEnemy(PlayerStatusData player, EnemyStatusData enemy)
        {
            float relation = 1.0f;
            switch (player.attr)
            {
                case RalrilioAttr.FIRE:
                    if (enemy.attr == RalrilioAttr.NATURAL)
                    {
                        relation = 1.5f;
                    }
                    else if (enemy.attr == RalrilioAttr.AQUA)
                    {
                        relation = 0.5f;
                    }
                    break;
                case RalrilioAttr.AQUA:
                    if (enemy.attr == RalrilioAttr.FIRE)
                    {
                        relation = 1.5f;
                    }
                    else if (enemy.attr == RalrilioAttr.NATURAL)
                    {
                        relation = 0.5f;
                    }
                    break;
                case RalrilioAttr.NATURAL:
                    if (enemy.attr == RalrilioAttr.AQUA)
                    {
                        relation = 1.5f;
                    }
                    else if (enemy.attr == RalrilioAttr.FIRE)
                    {
                        relation = 0.5f;
                    }
                    break;
                case RalrilioAttr.HOLY:
                    if (enemy.attr == RalrilioAttr.DARK)
                    {
                        relation = 1.5f;
                    }
                    break;
                case RalrilioAttr.DARK: if (enemy.attr == RalrilioAttr.HOLY)
                    {
                        relation = 1.5f;
                    }
                    break;
            }
            return relation;

        }
    }
}
