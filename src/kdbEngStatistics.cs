/*
 * Builds per-person SQL Server views and reads them into year-by-year report tables that combine
 * checkup records with KDB records. doInit must run first. It copies the active plugin's
 * organisation, year and insurer number, then fills mmTableList with every table and view name the
 * other methods look up. doRebuildView_RA drops and recreates two per-person views, taking one of
 * two build paths by xSoftware. doSelect_dgvElapsedTbl_C then joins those views onto a list of
 * years. Every SQL text is a template whose {placeholders} are filled by string Replace and run
 * through mm40Database.
 */
using mm50simple;
using mm50Plugins;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace kdbPlg疾病管理一覧 {
    /// <summary>
    /// Holds the active plugin context and the derived table names for one person's report; each
    /// query method reads the plugin's xSurrogateKey to pick that person.
    /// </summary>
    internal class kdbEngStatistics
    {
        /// <summary>
        /// Must be assigned before doInit, which reads all of its context from this object.
        /// </summary>
        internal mmPlugin mmActivePlugin = null;
        internal int mmStatus = 0;
        private mm団体 mmActive団体 = null;
        private DateTime mm健診年度 = DateTime.MinValue;
        internal string kdbActive保険者番号 = string.Empty;
        internal string kdbActive保険者名 = string.Empty;
        /// <summary>
        /// Set to a fixed label in doInit.
        /// </summary>
        internal string Prefix = string.Empty;
        /// <summary>
        /// 帳票No and 帳票名 are reused as scratch values while doInit builds names, so afterwards they
        /// hold the last pair set ("xxx" and "ReportsAggregated_mm_v").
        /// </summary>
        internal string 帳票No = string.Empty;
        internal string 帳票名 = string.Empty;

        //list独自メッセージリスト
        internal List<string> MsgProcessList = new List<string>();
        internal List<string> MsgErrorList = new List<string>();
        internal List<string> MsgFreedomList = new List<string>();

        //outterobjectlist
        internal Dictionary<string, object> OuterObjectList = new Dictionary<string, object>();

        //singletonsqlconn
        internal SqlConnection Singleton_SqlConn = null;

        //child
        internal Dictionary<string, string> mmTableList = new Dictionary<string, string>();
        /// <summary>
        /// Set to "A" in doInit; it is the last part of the aggregated table name.
        /// </summary>
        private string GenerationTableSymbol = string.Empty;
        /// <summary>
        /// Bare aggregated table name (no brackets, database or schema), used with ExistTable and
        /// in the unqualified FROM and ALTER TABLE statements.
        /// </summary>
        private string PrefixTableName = string.Empty;
        /// <summary>
        /// Bare name of the per-organisation match table, built in doInit from the insurer number
        /// and the three-digit organisation number.
        /// </summary>
        private string ButtTableName = string.Empty;
        /// <summary>
        /// Last three digits of the organisation id, left-padded with zeros.
        /// </summary>
        private string ゼロ埋め団体番号 = string.Empty;

        internal List<string> SQLWhereList = new List<string>();

        private bool Finish_doInit = false;

        internal kdbEngStatistics() { }

        /// <summary>
        /// Fills mmTableList and the bare-name fields; every later method indexes mmTableList by
        /// key and would throw KeyNotFoundException if this had not run.
        /// </summary>
        internal void doInit()
        {
            // These values are copied once, so later changes on the plugin are not seen until
            // doInit runs again.
            this.mmStatus = this.mmActivePlugin.Status;
            this.mmActive団体 = this.mmActivePlugin.xActive団体;
            this.mm健診年度 = this.mmActivePlugin.x健診年度;
            this.kdbActive保険者番号 = this.mmActivePlugin.xkdbActive保険者番号;
            this.kdbActive保険者名 = this.mmActivePlugin.xkdbActive保険者名;
            this.Prefix = "ＫＤＢ疾病管理一覧";
            this.帳票No = string.Empty;
            this.帳票名 = string.Empty;
            this.GenerationTableSymbol = "A";
            string _tmpstr = string.Empty;

            // The key "ReportsAggregated" maps to a three-part name; with insurer number N it ends
            // in [kdb_N_xxx_ReportsAggregated_A].
            this.帳票No = "xxx";
            this.帳票名 = "ReportsAggregated";
            this.mmTableList[this.帳票名] = string.Format("[{0}].[{1}].[{2}_{3}_{4}_{5}_{6}]",
                "multimarker", "dbo",
                "kdb", this.kdbActive保険者番号, this.帳票No, this.帳票名, this.GenerationTableSymbol
                );

            // The same name is built again with all brackets stripped, giving
            // kdb_N_xxx_ReportsAggregated_A for PrefixTableName.
            _tmpstr = string.Format("[{0}_{1}_{2}_{3}_{4}]",
                "kdb", this.kdbActive保険者番号, this.帳票No, this.帳票名, this.GenerationTableSymbol).Replace("[", string.Empty).Replace("]", string.Empty);
            this.PrefixTableName = _tmpstr;

            // The KDB-side view is keyed "ReportsAggregated_kdb_v" with the two-part name
            // [dbo].[kdb_N_xxx_ReportsAggregated_kdb_v]; it has no generation suffix.
            this.帳票No = "xxx";
            this.帳票名 = "ReportsAggregated_kdb_v";
            this.mmTableList[this.帳票名] = string.Format("[{0}].[{1}_{2}_{3}_{4}]",
                "dbo",
                "kdb", this.kdbActive保険者番号, this.帳票No, this.帳票名
                );

            // The bare view name goes under "ReportsAggregated_kdb_v_TNOnly"; it is used for the
            // existence check before dropping, and where the SQL adds its own brackets.
            _tmpstr = string.Format("[{0}_{1}_{2}_{3}]",
                "kdb", this.kdbActive保険者番号, this.帳票No, this.帳票名).Replace("[", string.Empty).Replace("]", string.Empty);
            this.mmTableList[string.Format("{0}_{1}", 帳票名, "TNOnly")] = _tmpstr;

            // The checkup-side view follows the same pattern, giving the keys
            // "ReportsAggregated_mm_v" and "ReportsAggregated_mm_v_TNOnly".
            this.帳票No = "xxx";
            this.帳票名 = "ReportsAggregated_mm_v";
            this.mmTableList[this.帳票名] = string.Format("[{0}].[{1}_{2}_{3}_{4}]",
                "dbo",
                "kdb", this.kdbActive保険者番号, this.帳票No, this.帳票名
                );

            _tmpstr = string.Format("[{0}_{1}_{2}_{3}]",
                "kdb", this.kdbActive保険者番号, this.帳票No, this.帳票名).Replace("[", string.Empty).Replace("]", string.Empty);
            this.mmTableList[string.Format("{0}_{1}", 帳票名, "TNOnly")] = _tmpstr;

            // The common view name comes from the organisation's Tables.sql共通 and is wrapped in
            // the fixed database and dbo schema.
            _tmpstr = this.mmActive団体.Tables.sql共通;
            _tmpstr = string.Format("[{0}].[{1}].[{2}]", "multimarker", "dbo", _tmpstr);
            this.mmTableList["共通_v"] = _tmpstr;

            // The checkup table name is the common view name with its "_共通_v" part swapped for
            // "_健診データ"; if that part is absent, the name stays the same.
            _tmpstr = this.mmActive団体.Tables.sql共通.Replace("_共通_v", "_健診データ").Replace("mm40_", "mm40_");
            _tmpstr = string.Format("[{0}].[{1}].[{2}]", "multimarker", "dbo", _tmpstr);
            this.mmTableList["健診データ"] = _tmpstr;

            // Pads then keeps the last three characters: id 7 gives "0007" and then "007", and id
            // 1234 gives "0001234" and then "234".
            this.ゼロ埋め団体番号 = "000" + this.mmActive団体.id;
            ゼロ埋め団体番号 = ゼロ埋め団体番号.Substring(ゼロ埋め団体番号.Length - 3, 3);

            // With insurer number N and organisation 7, the match table is kdb_N_d007_突合結果.
            _tmpstr = string.Format("{0}_{1}_{2}_{3}",
                "kdb", this.kdbActive保険者番号, "d" + this.ゼロ埋め団体番号, "突合結果");
            this.ButtTableName = _tmpstr;
            this.mmTableList["突合結果"] = string.Format("[{0}].[{1}].[{2}]",
                "multimarker", "dbo", this.ButtTableName);

        }

        internal void doExec()
        {

        }

        /// <summary>
        /// Returns one person's name (kanji, falling back to kana), sex label, age and birth date,
        /// read from the source that xSoftware selects.
        /// </summary>
        internal DataTable doSelect_lbl個人情報()
        {
            string _tmpsql = string.Empty;
            DataTable dt = null;

            // The same surrogate key is matched against the checkup number on one branch and
            // against xxx_サロゲートキー on the KDB branch. If xSoftware is neither value, the SQL stays
            // empty and that empty text is what gets passed to doSqlQuery.
            if (mmActivePlugin.xSoftware == "Multimarker")
            {
                // Sex codes 1 and 2 map to labels; any other code, or null, yields a null 性別.
                _tmpsql = @"
                select
	                isnull([mm健診].[個人_名前漢字], [mm健診].[個人_名前カナ]) as [氏名],
	                case [mm健診].[個人_性別]
		                when 1 then '男'
		                when 2 then '女'
	                end as [性別],
	                [mm健診].[個人_年度末年齢] as [年齢],
	                [mm健診].[個人_生年月日] as [生年月日]
                from
	                {table_mm健診データ} as [mm健診]
                where
	                [mm健診].[健診_健診データ番号] = {mm健診_健診データ番号}
                ";
                _tmpsql = _tmpsql.Replace("{table_mm健診データ}", this.mmTableList["健診データ"]);
                _tmpsql = _tmpsql.Replace("{mm健診_健診データ番号}", mm50simple.mm40Database.sqlCString(this.mmActivePlugin.xSurrogateKey));
            }
            else if (mmActivePlugin.xSoftware == "KDB")
            {
                _tmpsql = @"
                select
	                isnull([kdbxxx].[xxx_氏名], [kdbxxx].[xxx_氏名カナ]) as [氏名],
	                case [kdbxxx].[xxx_性別]
		                when 1 then '男'
		                when 2 then '女'
	                end as [性別],
	                [kdbxxx].[xxx_年齢] as [年齢],
	                [kdbxxx].[xxx_生年月日] as [生年月日]
                from
	                {ReportsAggregated} as [kdbxxx]
                where
	                [kdbxxx].[xxx_サロゲートキー] = {ReportsAggregated.xxx_サロゲートキー}
                ";
                _tmpsql = _tmpsql.Replace("{ReportsAggregated}", this.mmTableList["ReportsAggregated"]);
                _tmpsql = _tmpsql.Replace("{ReportsAggregated.xxx_サロゲートキー}", mm50simple.mm40Database.sqlCString(this.mmActivePlugin.xSurrogateKey));
            }

            // The result holds one row per record that matches the key, or no rows if none does.
            dt = mm50simple.mm40Database.doSqlQuery(_tmpsql);

            return dt;
        }

        /// <summary>
        /// Drops and recreates both per-person views for the current surrogate key. It must run
        /// before doSelect_dgvElapsedTbl_C, which reads those views.
        /// </summary>
        internal void doRebuildView_RA()
        {
            // Drop runs first because CREATE VIEW fails on an existing name. If xSoftware matches
            // neither branch below, the views are left dropped.
            this.doDropView_RA(this.mmTableList["ReportsAggregated_kdb_v_TNOnly"], this.mmTableList["ReportsAggregated_mm_v_TNOnly"]);
            if (mmActivePlugin.xSoftware == "Multimarker")
            {
                this.doCreateView_RA(this.mmTableList["ReportsAggregated"],
                                                this.mmTableList["ReportsAggregated_kdb_v_TNOnly"],
                                                this.mmTableList["ReportsAggregated_mm_v_TNOnly"],
                                                this.mmTableList["健診データ"],
                                                this.mmTableList["共通_v"],
                                                this.mmTableList["突合結果"]);
            }
            else if (mmActivePlugin.xSoftware == "KDB")
            {
                this.doCreateView_RA_KDB(this.mmTableList["ReportsAggregated"],
                                                    this.mmTableList["ReportsAggregated_kdb_v_TNOnly"],
                                                    this.mmTableList["ReportsAggregated_mm_v_TNOnly"],
                                                    this.mmTableList["健診データ"],
                                                    this.mmTableList["共通_v"],
                                                    this.mmTableList["突合結果"]);
            }
        }

        /// <summary>
        /// Each view is dropped only when ExistTable finds its bare name, so a first run with no
        /// views passes without error.
        /// </summary>
        private void doDropView_RA(string tkdb_v, string tmm_v)
        {
            if (mm50simple.mm40Database.ExistTable(tkdb_v))
            {
                mm50simple.mm40Database.doSqlExec(
                    "drop view " + tkdb_v
                    );
            }
            if (mm50simple.mm40Database.ExistTable(tmm_v))
            {
                mm50simple.mm40Database.doSqlExec(
                    "drop view " + tmm_v
                    );
            }
        }
        /// <summary>
        /// KDB path: the KDB view is created first, because the checkup view below selects from it.
        /// </summary>
        private void doCreateView_RA_KDB(string tra, string tkdb_v, string tmm_v, string t健診, string t共通_v, string t突合結果)
        {
            string _tmpsql = string.Empty;

            string nendo = this.mm健診年度.ToString("yyyy");


            // The first CTE takes the identity columns of the row whose surrogate key matches. The
            // outer query then returns every aggregated row with a match-table entry for the same
            // insured number, birth date, sex and kana name, and adds MM_健診データ番号 from the match
            // table.
            _tmpsql = @"
            create view {ReportsAggregated_kdb_v}
            as
                ---■□■今回対象となる個人の【KDB】情報■□■---
                with
                --ReportsAggregated.xxx_サロゲートキーを突合Keyとして個人一意識別キーを取得する
                group_unique as
                (
                    select
                        [kdbxxx].[xxx_被保険者証番号],
                        [kdbxxx].[xxx_生年月日],
                        [kdbxxx].[xxx_性別],
                        [kdbxxx].[xxx_氏名カナ],
                        [kdbxxx].[xxx_年度一意識別キー]
                    from
                        {ReportsAggregated} as [kdbxxx]
                    where
                        [kdbxxx].[xxx_サロゲートキー] = {ReportsAggregated.xxx_サロゲートキー}
                )

                --個人一意識別キーに該当する個人の全【KDB】情報を取得する
                select
                    [kdbxxx].*
                from
                    [group_unique]
                inner join
				    (
				    	select 
				    		a.*,
				    		b.[MM_健診データ番号]
				    	from
                        	{ReportsAggregated} as a
				    	inner join
				    		{突合結果} b
				    	on
				    		a.[xxx_サロゲートキー] = b.[KDB_サロゲートキー]
				    	
				    ) as [kdbxxx]
                on
                (
                    right('００００００００００００００００００００' + rtrim(ltrim(isnull([kdbxxx].[xxx_被保険者証番号],''))), 20) = 
                    right('００００００００００００００００００００' + rtrim(ltrim(isnull([group_unique].[xxx_被保険者証番号],''))), 20)
                    and
                    [kdbxxx].[xxx_生年月日] = [group_unique].[xxx_生年月日]
                    and
                    [kdbxxx].[xxx_性別] = [group_unique].[xxx_性別]
                    and
		            rtrim(ltrim(isnull([kdbxxx].[xxx_氏名カナ],''))) = 
		            rtrim(ltrim(isnull([group_unique].[xxx_氏名カナ],'')))
                )
            ";

            // Each placeholder is replaced everywhere it occurs, so a name used twice in the
            // template is filled in both places.
            _tmpsql = _tmpsql.Replace("{ReportsAggregated_kdb_v}", tkdb_v);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated}", tra);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated.xxx_サロゲートキー}", mm50simple.mm40Database.sqlCString(mmActivePlugin.xSurrogateKey));
            _tmpsql = _tmpsql.Replace("{突合結果}", t突合結果);

            mm50simple.mm40Database.doSqlExec(_tmpsql);

            // Among KDB rows that have a checkup number, the highest 年度一意識別キー is taken and its
            // checkup number kept. 共通_v gives that checkup's identity columns, and the view
            // returns every 共通_v row sharing them with 健診回数 = 1.
            _tmpsql = @"
            create view {ReportsAggregated_mm_v}
            as
                ---■□■今回対象となる個人の【MM】情報■□■---
                with
                -- KDB突合せ情報から対象者の経年情報と健診データ番号を取得
                group_unique as
                (
                	select
                		a.[XXX_年度一意識別キー],
                		a.[MM_健診データ番号]
                	from
                		{ReportsAggregated_kdb_v} a
                	inner join
                	(
                    	select
                			max([xxx_年度一意識別キー]) [年度]
                    	from
                        	{ReportsAggregated_kdb_v}
                		where 
                			{ReportsAggregated_kdb_v}.[MM_健診データ番号] IS NOT NULL
                	) b
                	on a.[XXX_年度一意識別キー] = b.[年度]
                )
                ,
                --個人識別項目の取得
                kojin as
                (
                	select
                		{個人識別項目}
                	from
                		[group_unique] [gu]
                	inner join
                		{共通_v} [mm共通_v]
                	on [gu].[XXX_年度一意識別キー] = [mm共通_v].[年度]
                    and [gu].[MM_健診データ番号] = [mm共通_v].[健診_健診データ番号]		
                )
                
                --最新年度の健診データ番号から経年情報を個人識別項目をもとに取得
                 select 
                     [mm共通_v].*
                 from
                 	 [kojin] as [ko]
                 inner join 
                     {共通_v} as [mm共通_v]
                 on
                 	 {On個人識別キー}
                 where
                 	--個人識別項目で突き合わせ	
                    [mm共通_v].[健診回数] = 1            ";

            _tmpsql = _tmpsql.Replace("{ReportsAggregated_kdb_v}", tkdb_v);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated_mm_v}", tmm_v);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated}", tra);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated.xxx_サロゲートキー}", mm50simple.mm40Database.sqlCString(mmActivePlugin.xSurrogateKey));
            _tmpsql = _tmpsql.Replace("{共通_v}", t共通_v);
            // The identity column list and ON condition come from mm個人識別 for the organisation,
            // using the aliases [ko] and [mm共通_v] as they appear in the template.
            _tmpsql = _tmpsql.Replace("{個人識別項目}", mm50simple.mm個人識別.sql列名(this.mmActive団体, ""));
            _tmpsql = _tmpsql.Replace("{On個人識別キー}", mm50simple.mm個人識別.sqlOn個人識別キー(this.mmActive団体, "[ko]", "[mm共通_v]"));
            mm50simple.mm40Database.doSqlExec(_tmpsql);

        }

        /// <summary>
        /// Checkup path: the checkup view is created first, because one form of the KDB view below
        /// joins to it.
        /// </summary>
        private void doCreateView_RA(string tra, string tkdb_v, string tmm_v, string t健診, string t共通_v, string t突合結果)
        {
            string _tmpsql = string.Empty;
            DataTable dt = null;

            // group_unique is the checkup row whose 健診_健診データ番号 equals the surrogate key. The view
            // returns all 共通_v rows that equal it on every identity column and have 健診回数 = 1.
            _tmpsql = @"
            create view {ReportsAggregated_mm_v}
            as
	            ---■□■今回対象となる個人の【MM】情報■□■---
	            with
	            --健診データ.健診_健診データ番号を突合Keyとして個人一意識別キーを取得する
	            group_unique as
	            (
		            select
			            [mm健診].*
		            from
			            {健診データ} as [mm健診]
		            where
			            [mm健診].[健診_健診データ番号] = {健診データ.健診_健診データ番号}
	            )

	            --MM個人識別項目に該当する個人の全【MM】情報を取得する
	            select 
		            [mm共通_v].*
	            from
		            {共通_v} as [mm共通_v]
	            inner join
		            [group_unique] as [mm健診]
	            on
	            (
		            {個人識別項目}
	            )
	            where
		            [mm共通_v].[健診回数] = 1

            --with check option;
            ";
            _tmpsql = _tmpsql.Replace("{ReportsAggregated_mm_v}", tmm_v);
            _tmpsql = _tmpsql.Replace("{健診データ}", t健診);
            _tmpsql = _tmpsql.Replace("{健診データ.健診_健診データ番号}", mm50simple.mm40Database.sqlCString(this.mmActivePlugin.xSurrogateKey));
            _tmpsql = _tmpsql.Replace("{共通_v}", t共通_v);

            // Builds the ON clause from the organisation's identity key setting stored in
            // 団体_個人識別キー.
            List<string> list個人識別項目 = new List<string>();

            //個人識別項目
            string _tmpsql2 = string.Empty;
            _tmpsql2 = @"
            select
	            [団体_個人識別キー]
            from
	            [mm40_団体]
            where
	            [団体番号] = {団体番号}
            ";
            _tmpsql2 = _tmpsql2.Replace("{団体番号}", this.mmActive団体.id.ToString());

            // Rows[0] throws IndexOutOfRangeException if the organisation row is missing, and a
            // null key value makes Split throw.
            dt = mm50simple.mm40Database.doSqlQuery(_tmpsql2);
            // The key is split on '+': "A+B" becomes "[mm共通_v].[A] = [mm健診].[A] and [mm共通_v].[B] =
            // [mm健診].[B]".
            foreach (string s in dt.Rows[0].Field<string>(0).Split('+').ToList())
            {
                list個人識別項目.Add(string.Format("[mm共通_v].[{0}] = [mm健診].[{0}]", s));
            }

            // With one column the single condition is used as it is; an empty key string still
            // yields one condition, on a column named "".
            if (list個人識別項目.Count > 1)
            {
                _tmpsql = _tmpsql.Replace("{個人識別項目}", string.Join(" and ", list個人識別項目.ToArray()));
            }
            else
            {
                _tmpsql = _tmpsql.Replace("{個人識別項目}", list個人識別項目[0]);
            }

            // The checkup view must exist before the else form of sql年度 runs, because that form
            // joins to it.
            mm50simple.mm40Database.doSqlExec(_tmpsql);

            //最新年度の健診データ番号から経年情報を個人識別項目をもとにKDB突合せ情報から取得
            string rNendou = this.mm健診年度.ToString("yyyy");
            // Picks how the match row for the KDB view is found, depending on whether the match
            // table already links this checkup number.
            string sql年度 = string.Empty;
            if (this.blkdbNendochk(rNendou, t突合結果))
            {
                // Direct form: group_unique holds the match rows whose MM_健診データ番号 equals the
                // surrogate key.
                sql年度 = @"
			        group_unique as
	                (
				    	select
				    		a.*
				    	from
			                {突合結果} as a
				    	where
				    		a.[MM_健診データ番号] = {健診データ.健診_健診データ番号}
	                )
                ";
                sql年度 = sql年度.Replace("{健診データ.健診_健診データ番号}", mm50simple.mm40Database.sqlCString(this.mmActivePlugin.xSurrogateKey));
                sql年度 = sql年度.Replace("{突合結果}", t突合結果);
            }
            else
            {
                // Fallback form: it gathers the match rows for every checkup number in the checkup
                // view and keeps those with the highest MM_年度. For example, if matches exist for
                // 2021 and 2023, only the 2023 rows remain.
                sql年度 = @"
                 --健診データより最新年度のKDB突合情報を採用
                    maxnendo as
                    (
                        select
                            max(a.[MM_年度])[年度]
                        from
                            {突合結果} as a
		    			inner join
		    				{ReportsAggregated_mm_v} b
                        on
                            a.[MM_健診データ番号] = b.[健診_健診データ番号]
				    )
				    ,
			        group_unique as
	                (
				    	select
				    		aa.*
				    	from
				    		(
		                		select
			                		a.*
		                		from
			                		{突合結果} as a
				    			inner join
				    				{ReportsAggregated_mm_v} b
				    			on 
				    				a.[MM_健診データ番号] = b.[健診_健診データ番号]
				    		) aa
				    	inner join
				    		maxnendo bb
				    	on
				    		aa.[MM_年度] = bb.[年度]
	                )
                ";

                sql年度 = sql年度.Replace("{ReportsAggregated_mm_v}", tmm_v);
                sql年度 = sql年度.Replace("{突合結果}", t突合結果);
            }

            // The KDB view returns every aggregated row equal to a group_unique match row on
            // insured number, birth date, sex and kana name. The number is trimmed, left-padded
            // with full-width zeros and cut to its last 20 characters, so " 12345 " and "12345"
            // compare equal, and two null numbers both become 20 zeros.
            _tmpsql = @"
            create view {ReportsAggregated_kdb_v}
            as
                ---■□■今回対象となる個人の【KDB】情報■□■---
                with
                    {sql年度}
				-- 最新年度のKDB突合せ情報から対象者の経年情報と健診データ番号を以下の条件で取得
				--「被保険者証番号+性別+生年月日+カナ氏名」
                select
                    [kdbxxx].*
                from
                    {ReportsAggregated} as [kdbxxx]
                inner join
                    [group_unique] as [mm健診]
                on
                    right('００００００００００００００００００００' + rtrim(ltrim(isnull([kdbxxx].[xxx_被保険者証番号],''))), 20) = 
                    right('００００００００００００００００００００' + rtrim(ltrim(isnull([mm健診].[KDB_被保険者証番号],''))), 20)
                and
                    [kdbxxx].[xxx_生年月日] = [mm健診].[KDB_生年月日]
                and
                    [kdbxxx].[xxx_性別] = [mm健診].[KDB_性別]
                and
		            rtrim(ltrim(isnull([kdbxxx].[xxx_氏名カナ],''))) = 
		            rtrim(ltrim(isnull([mm健診].[KDB_氏名カナ],'')))
            ";
            // sql年度 is inserted first, so its own {突合結果} and {ReportsAggregated_mm_v} placeholders
            // are already filled. The later replacements find nothing left in that part.
            _tmpsql = _tmpsql.Replace("{sql年度}", sql年度);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated_kdb_v}", tkdb_v);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated_mm_v}", tmm_v);
            _tmpsql = _tmpsql.Replace("{健診データ}", t健診);
            _tmpsql = _tmpsql.Replace("{健診データ.健診_健診データ番号}", mm50simple.mm40Database.sqlCString(mmActivePlugin.xSurrogateKey));
            _tmpsql = _tmpsql.Replace("{突合結果}", t突合結果);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated}", tra);

            mm50simple.mm40Database.doSqlExec(_tmpsql);
        }

        /// <summary>
        /// Returns SQL text that lists every year present in either per-person view as literal
        /// rows, to be placed inside the year-axis CTE.
        /// </summary>
        private string doGenerate_sql年度軸()
        {
            string _tmpsql = string.Empty;
            DataTable dt = null;
            // UNION removes duplicate years across the two views, so each year appears once in the
            // result.
            _tmpsql = @"
            --個人毎可変版
            with
            group_年度軸kdb as
            (
	            select
		            [kdbxxx].[xxx_年度一意識別キー] as [年度]
	            from
		            [{ReportsAggregated_kdb_v}] as [kdbxxx]
            ),
            group_年度軸mm as
            (
	            select
		            [mm共通_v].[年度] as [年度]
	            from
		            [{ReportsAggregated_mm_v}] as [mm共通_v]
            )

            select [年度] from [group_年度軸kdb]
            union
            select [年度] from [group_年度軸mm]

            --全データ固定版
            ";

            // The bare TNOnly names are used because this template wraps the names in brackets
            // itself.
            _tmpsql = _tmpsql.Replace("{ReportsAggregated_kdb_v}", this.mmTableList["ReportsAggregated_kdb_v_TNOnly"]);
            _tmpsql = _tmpsql.Replace("{ReportsAggregated_mm_v}", this.mmTableList["ReportsAggregated_mm_v_TNOnly"]);

            dt = mm50simple.mm40Database.doSqlQuery(_tmpsql);
            _tmpsql = string.Empty;
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (_tmpsql != string.Empty)
                    {
                        _tmpsql = _tmpsql + Environment.NewLine;
                        _tmpsql = _tmpsql + string.Format("{0}", "union all");
                        _tmpsql = _tmpsql + Environment.NewLine;
                    }
                    // Years 2020 and 2021 give "select 2020-value as [年度]", a new line, "union
                    // all", then the 2021 row, with each value passed through sqlCString. UNION
                    // ALL is enough because the list is already distinct.
                    _tmpsql = _tmpsql + string.Format("select {0} as [年度]", mm50simple.mm40Database.sqlCString(dr[0]));
                }
            }
            else
            {
                // When there are no years, this still gives a [年度] column but returns no rows, so
                // the enclosing CTE stays valid and the report comes back empty.
                _tmpsql = string.Format("select {0} as [年度] where 1 = 0", mm50simple.mm40Database.sqlCString(string.Empty));
            }
            return _tmpsql;
        }

        /// <summary>
        /// Returns the year-by-year report for one person: one row per year, with checkup values,
        /// colour flags and KDB claim, medication and test columns. Both views must already exist.
        /// </summary>
        internal DataTable doSelect_dgvElapsedTbl_C()
        {
            string _tmpsql = string.Empty;
            string _tmpsql2 = string.Empty;
            string _tmpsql3 = string.Empty;
            string _tmpsql4 = string.Empty;
            DataTable dt = null;
            DataTable dt2 = null;

            // If either of the two older titles is present, the titles of rows 10 and 11 are
            // rewritten before querying. These are the ids that the guidance-level join below
            // picks for people under treatment.
            _tmpsql = @"select title
                from mm40_optHg_m保健指導レベルD
                where title in('情報提供（治受）','情報提供（治○）')";

            dt = mm50simple.mm40Database.doSqlQuery(_tmpsql);

            if (dt.Rows.Count != 0)
            {
                _tmpsql2 = @"update mm40_optHg_m保健指導レベルD
                    set title = '情報提供（薬受）'
                    where id = 10";

                _tmpsql3 = @"update mm40_optHg_m保健指導レベルD
                    set title = '情報提供（薬○）'
                    where id = 11";

                mm50simple.mm40Database.doSqlExec(_tmpsql2);
                mm50simple.mm40Database.doSqlExec(_tmpsql3);
            }

            // Each category CTE carries its own year column and is left-joined to the year axis,
            // so a year appears even when one side has no data. The kidney-stage CASE needs a
            // diabetic value (fasting glucose 126 or more, random glucose 200 or more, HbA1c 6.5
            // or more, or medication flag 1). eGFR under 30 is then checked before protein. With
            // HbA1c 7.0, eGFR 45 and 尿蛋白 2 the inner code is 1, giving 第1～2期. With eGFR 25 it is
            // 4, giving 第4期. A person who is not diabetic gets null.
            _tmpsql4 = @"
            with
            --健診データ.年度・ReportsAggregated.xxx_個人年度結合キーの中でのminimum～maximum
            group_年度軸 as
            (
	            {doGenerate_sql年度軸}
            ),

            ---■□■今回対象となる個人の【MM】【KDB】情報■□■---
            --▼ここで、列定義をおこなう▼

            --健診【MM】
            group_健診 as
            (
	            select
		            convert(nvarchar(10), '健診') as [SYS_Category_健診],

		            [年度] as [SYS_年度健診],

		            [身長] as [身長],
		            [体重] as [体重],
		            [ＢＭＩ] as [BMI],
		            [危険因子_ＢＭＩ判定] as [SYS_Color_BMI],
		            [腹囲] as [腹囲],
		            [危険因子_腹囲判定] as [SYS_Color_腹囲],

		            [中性脂肪] as [中性脂肪],
		            [危険因子_中性脂肪判定] as [SYS_Color_中性脂肪],
		            [ＨＤＬコレステロール] as [HDLｺﾚｽﾃﾛｰﾙ],
		            [危険因子_ＨＤＬコレステロール判定] as [SYS_Color_HDLｺﾚｽﾃﾛｰﾙ],
		            [ＡＳＴ] as [AST(GOT)],
		            [危険因子_ＡＳＴ判定] as [SYS_Color_AST(GOT)],
		            [ＡＬＴ] as [ALT(GPT)],
		            [危険因子_ＡＬＴ判定] as [SYS_Color_ALT(GPT)],
		            [γ－ＧＴ] as [γ-GT(γ-GTP)],
		            [危険因子_γ－ＧＴ判定] as [SYS_Color_γ-GT(γ-GTP)],

		            [収縮期血圧] as [収縮期血圧],
		            [危険因子_収縮期血圧判定] as [SYS_Color_収縮期血圧],
		            [拡張期血圧] as [拡張期血圧],
		            [危険因子_拡張期血圧判定] as [SYS_Color_拡張期血圧],
		            [血清尿酸] as [尿酸],
		            [危険因子_尿酸判定] as [SYS_Color_尿酸],

		            [空腹時血糖] as [空腹時血糖],
		            [危険因子_血糖判定] as [SYS_Color_空腹時血糖],
		            [随時血糖] as [随時血糖],
		            [危険因子_血糖判定] as [SYS_Color_随時血糖],
		            [ＨｂＡ１ｃ_ＮＧＳＰ] as [HbA1c(NGSP)],
		            [危険因子_ＨｂＡ１ｃ判定] as [SYS_Color_HbA1c(NGSP)],
		            [尿糖_テキスト] as [尿糖],
		            [危険因子_尿糖判定] as [SYS_Color_尿糖],

		            [血清クレアチニン] as [血清ｸﾚｱﾁﾆﾝ],
		            [危険因子_クレアチニン判定] as [SYS_Color_血清ｸﾚｱﾁﾆﾝ],
		            [腎機能_ｅＧＦＲ] as [eGFR(糸球体ろ過量)],
		            [危険因子_ｅＧＦＲ判定] as [SYS_Color_eGFR(糸球体ろ過量)],
		            [尿蛋白_テキスト] as [尿蛋白],
		            [危険因子_尿蛋白判定] as [SYS_Color_尿蛋白],
		            [尿潜血_テキスト] as [尿潜血],
		            [危険因子_尿潜血判定] as [SYS_Color_尿潜血],

		            [ＬＤＬコレステロール] as [LDLｺﾚｽﾃﾛｰﾙ],
		            [危険因子_ＬＤＬコレステロール判定] as [SYS_Color_LDLｺﾚｽﾃﾛｰﾙ],

		            rtrim(ltrim(isnull([心電図所見１], ''))) + ' ' + 
		            rtrim(ltrim(isnull([心電図所見２], ''))) + ' ' + 
		            rtrim(ltrim(isnull([心電図所見３], ''))) as [心電図],
		            case
			            when [眼底検査_キースワグナー分類] is not null then 'KW' + [眼底検査_キースワグナー分類_テキスト]
			            when [眼底検査_シェイエ分類Ｈ] is not null then 'H' + [眼底検査_シェイエ分類Ｈ_テキスト] + 'S' + [眼底検査_シェイエ分類Ｓ_テキスト] 
		            end as [眼底検査],
		            case
			            when [危険因子_眼底ＫＷ分類判定] > [危険因子_眼底Ｈ判定] and [危険因子_眼底ＫＷ分類判定] > [危険因子_眼底Ｓ判定] then [危険因子_眼底ＫＷ分類判定]
			            when [危険因子_眼底Ｈ判定] > [危険因子_眼底Ｓ判定] then [危険因子_眼底Ｈ判定]
			            else [危険因子_眼底Ｓ判定]
		            end as [SYS_Color_眼底検査],

		            [ヘマトクリット値] as [ﾍﾏﾄｸﾘｯﾄ],
		            [危険因子_ヘマトクリット判定] as [SYS_Color_ﾍﾏﾄｸﾘｯﾄ],
		            [血色素量] as [血色素(ﾍﾓｸﾞﾛﾋﾞﾝ)],
		            [危険因子_血色素判定] as [SYS_Color_血色素(ﾍﾓｸﾞﾛﾋﾞﾝ)],

		            [腎機能_ＣＫＤ重症度分類] as [CKD重症度分類],

		            case
			            --第1～2期
			            when
			            (
				            case
					            when
						            ([空腹時血糖] >= 126 or [随時血糖] >= 200 or [ＨｂＡ１ｃ_ＮＧＳＰ] >= 6.5 or [服薬２_血糖] = 1)
						            and
						            case
							            when [腎機能_ｅＧＦＲ] < 30 then 4
							            when [尿蛋白] >= 3 then 3
							            when [尿蛋白] in (1, 2) then 1
						            end = 1
					            then 1
				            end
			            ) = 1 then convert(nvarchar(5), '第1～2期')
			            --第3期
			            when
			            (
				            case
					            when
						            ([空腹時血糖] >= 126 or [随時血糖] >= 200 or [ＨｂＡ１ｃ_ＮＧＳＰ] >= 6.5 or [服薬２_血糖] = 1)
						            and
						            case
							            when [腎機能_ｅＧＦＲ] < 30 then 4
							            when [尿蛋白] >= 3 then 3
							            when [尿蛋白] in (1, 2) then 1
						            end = 3
					            then 1
				            end
			            ) = 1 then convert(nvarchar(5), '第3期')
			            --第4期
			            when
			            (
				            case
					            when
						            ([空腹時血糖] >= 126 or [随時血糖] >= 200 or [ＨｂＡ１ｃ_ＮＧＳＰ] >= 6.5 or [服薬２_血糖] = 1)
						            and
						            case
							            when [腎機能_ｅＧＦＲ] < 30 then 4
							            when [尿蛋白] >= 3 then 3
							            when [尿蛋白] in (1, 2) then 1
						            end = 4
					            then 1
				            end
			            ) = 1 then convert(nvarchar(5), '第4期')
		            end as [糖尿病性腎症重症化予防],

		            [メタボ_判定結果] as [ﾒﾀﾎﾞﾘｯｸｼﾝﾄﾞﾛｰﾑ判定],
		            [危険因子_メタボリック判定] as [SYS_Color_ﾒﾀﾎﾞﾘｯｸｼﾝﾄﾞﾛｰﾑ判定],

		            [m4].[title] as [保健指導ﾚﾍﾞﾙ],
		            [危険因子_階層化判定] as [SYS_Color_保健指導ﾚﾍﾞﾙ]

		            --[保健指導レベル_テキスト] as [保健指導ﾚﾍﾞﾙ]
		            --[階層化_結果] as [保健指導ﾚﾍﾞﾙ]
	            from
		            {ReportsAggregated_mm_v} as [mm共通_v]
	            left outer join
		            [multimarker].[dbo].[mm40_optHg_m保健指導レベルD] as [m4]
	            on
		            (
			            case
				            when [階層化_ステップ４] in (1,2,4) then [階層化_ステップ４]
				            when [階層化_ステップ４_治療中] = 1 and [階層化_受診勧奨] >= 1 then 10
				            when [階層化_ステップ４_治療中] = 1 and [階層化_受診勧奨] = 0 then 11
				            when [階層化_ステップ４_治療中] = 0 and [階層化_受診勧奨] >= 1 then 12
				            when [階層化_ステップ４_治療中] = 0 and [階層化_受診勧奨] = 0 then 13
				            else [階層化_ステップ４]
			            end
		            ) = [m4].[id]
            ),

            --レセプト【KDB】
            group_レセプト as
            (
	            select
		            convert(nvarchar(10), 'レセプト') as [SYS_Category_レセプト],

	            --【KDB間】架け橋
		            [xxx_年度一意識別キー] as [SYS_年度レセプト],

	            -------レセプト-------
		            [xxx_高血圧症] as [高血圧症],
		            [xxx_脂質異常症] as [脂質異常症],
		            [xxx_糖尿病] as [糖尿病],
		            [xxx_１型糖尿病] as [糖尿病(1型)],
		            [xxx_網膜症] as [糖尿病性網膜症],
		            [xxx_腎症] as [糖尿病性腎症],
		            [xxx_神経障害] as [糖尿病性神経症],
		            [xxx_地域包括診療料等] as [地域包括診療料],

		            [xxx_動脈硬化症] as [動脈硬化症],

		            [xxx_脳卒中] as [脳卒中],
		            [xxx_脳出血] as [脳出血],
		            [xxx_脳梗塞] as [脳梗塞],

		            [xxx_虚血性心疾患] as [虚血性心疾患],
		            [xxx_心筋梗塞] as [心筋梗塞],
		            [xxx_狭心症] as [狭心症],

		            [xxx_慢性腎臓病] as [慢性腎臓病],

		            [xxx_脂肪肝] as [脂肪肝],
		            [xxx_高尿酸血症] as [高尿酸血症],
		            [xxx_歯肉炎・歯周病] as [歯肉炎/歯周病]
	            from
		            {ReportsAggregated_kdb_v} as [kdbxxx]
            ),

            --投薬(糖尿病)【KDB】
            [group_投薬(糖尿病)] as
            (
	            select
		            convert(nvarchar(10), '投薬(糖尿病)') as [SYS_Category_投薬(糖尿病)],

	            --【KDB間】架け橋
		            [xxx_年度一意識別キー] as [SYS_投薬(糖尿病)年度],

	            -------投薬(糖尿病)-------
		            [xxx_糖尿病投薬のみ] as [糖尿病投薬のみ],
		            [xxx_αＧＩ] as [αGI],
		            [xxx_ＳＵ剤] as [SU剤],
		            [xxx_グリニド] as [ｸﾞﾘﾆﾄﾞ],
		            [xxx_ビグアナイド] as [ﾋﾞｸﾞｱﾅｲﾄﾞ],
		            [xxx_インスリン抵抗] as [ｲﾝｽﾘﾝ抵抗],
		            [xxx_ＤＰＰ４阻害剤] as [DPP4阻害剤],
		            [xxx_ＳＧＬＴ２阻害剤] as [SGLT2阻害剤],
		            [xxx_配合剤] as [配合剤],
		            [xxx_インスリン注射] as [ｲﾝｽﾘﾝ注射],
		            [xxx_ＧＬＰ１受容体注射] as [GLP1受容体注射]
	            from
		            {ReportsAggregated_kdb_v} as [kdbxxx]
            ),

            --投薬【KDB】
            group_投薬 as
            (
	            select
		            convert(nvarchar(10), '投薬') as [SYS_Category_投薬],

	            --【KDB間】架け橋
		            [xxx_年度一意識別キー] as [SYS_投薬年度],

	            -------投薬-------
		            [xxx_糖尿病投薬治療] as [糖尿病投薬],
		            [xxx_高血圧症投薬治療] as [高血圧症投薬],
		            [xxx_脂質異常症投薬治療] as [脂質異常症投薬],
		            [xxx_脳卒中投薬治療] as [脳卒中投薬],
		            [xxx_虚血性心疾患投薬治療] as [虚血性心疾患投薬]
	            from
		            {ReportsAggregated_kdb_v} as [kdbxxx]
            ),

            --検査・指導【KDB】
            [group_検査・指導] as
            (
	            select
		            convert(nvarchar(10), '検査・指導') as [SYS_Category_検査・指導],

	            --【KDB間】架け橋
		            [xxx_年度一意識別キー] as [SYS_検査・指導年度],

	            -------検査・指導-------
		            [xxx_HｂA１ｃ検査] as [HbA1c検査],
		            [xxx_生活習慣病管理料] as [生活習慣病管理料],
		            [xxx_栄養指導料] as [栄養食事指導料]
	            from
		            {ReportsAggregated_kdb_v} as [kdbxxx]
            )



            select
	            [年度軸].[年度],
	            [健診].*,
	            [レセプト].*,
	            [糖尿病].*,
	            [投薬].*,
	            [検査・指導].*
            from
	            [group_年度軸] as [年度軸]
            left outer join
	            [group_健診] as [健診]
            on
	            [年度軸].[年度] = [健診].[SYS_年度健診]
            left outer join
	            [group_レセプト] as [レセプト]
            on
	            [年度軸].[年度] = [レセプト].[SYS_年度レセプト]
            left outer join
	            [group_投薬(糖尿病)] as [糖尿病]
            on
	            [年度軸].[年度] = [糖尿病].[SYS_投薬(糖尿病)年度]
            left outer join
	            [group_投薬] as [投薬]
            on
	            [年度軸].[年度] = [投薬].[SYS_投薬年度]
            left outer join
	            [group_検査・指導] as [検査・指導]
            on
	            [年度軸].[年度] = [検査・指導].[SYS_検査・指導年度]
            order by
	            [年度軸].[年度] asc
            ";

            // The year axis is generated by a separate query and pasted in, so the view contents
            // are read twice per call.
            _tmpsql4 = _tmpsql4.Replace("{doGenerate_sql年度軸}", this.doGenerate_sql年度軸());
            _tmpsql4 = _tmpsql4.Replace("{団体番号}", string.Format("{0:000}", this.mmActive団体.id));
            // The bracketed, schema-qualified view names are used here because this template
            // inserts them as written.
            _tmpsql4 = _tmpsql4.Replace("{ReportsAggregated_mm_v}", this.mmTableList["ReportsAggregated_mm_v"]);
            _tmpsql4 = _tmpsql4.Replace("{ReportsAggregated_kdb_v}", this.mmTableList["ReportsAggregated_kdb_v"]);
            dt2 = mm50simple.mm40Database.doSqlQuery(_tmpsql4);

            return dt2;
        }

        /// <summary>
        /// True only when both the aggregated table and the match table exist under their bare
        /// names.
        /// </summary>
        internal bool doSQLObjectExist()
        {
            return mm50simple.mm40Database.ExistTable(this.PrefixTableName) && mm50simple.mm40Database.ExistTable(this.ButtTableName);

        }

        /// <summary>
        /// Returns true only when all three medication columns are missing. A table that has some
        /// of them but not all returns false.
        /// </summary>
        internal bool CheckAlterPrefixTableColumn()
        {
            bool flag = false;

            string _tmpsql = @"
                                    select
                                        *
                                    from
                                        {table}
                                ";
            _tmpsql = _tmpsql.Replace("{table}", this.PrefixTableName);

            DataTable dt = mm50simple.mm40Database.doSqlQuery(_tmpsql);

            // The check reads column names from the DataTable that the SELECT * returns.
            if (!dt.Columns.Contains("xxx_ＳＧＬＴ２阻害剤") && !dt.Columns.Contains("xxx_配合剤") && !dt.Columns.Contains("xxx_ＧＬＰ１受容体注射"))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Returns true when the single column xxx_糖尿病投薬のみ is missing from the aggregated table.
        /// </summary>
        internal bool CheckAlterPrefixTableColumn2()
        {
            //2023/04/08 追加カラム・”xxx_糖尿病投薬のみ”
            bool flag = false;

            string _tmpsql = @"
                                    select
                                        *
                                    from
                                        {table}
                                ";
            _tmpsql = _tmpsql.Replace("{table}", this.PrefixTableName);

            DataTable dt = mm50simple.mm40Database.doSqlQuery(_tmpsql);

            if (!dt.Columns.Contains("xxx_糖尿病投薬のみ"))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Adds three nullable nvarchar(2) columns in one ALTER. SQL Server rejects the whole
        /// statement if any of them already exists, so it pairs with CheckAlterPrefixTableColumn.
        /// </summary>
        internal void AddAlterPrefixTableColumn()
        {
            string _tmpsql = @"
                ALTER TABLE {table}
                ADD [xxx_ＳＧＬＴ２阻害剤] NVARCHAR(2) NULL,
                    [xxx_配合剤] NVARCHAR(2) NULL,
                    [xxx_ＧＬＰ１受容体注射] NVARCHAR(2) NULL
            ";
            _tmpsql = _tmpsql.Replace("{table}", this.PrefixTableName);

            mm50simple.mm40Database.doSqlQuery(_tmpsql);
        }

        /// <summary>
        /// Adds one nullable nvarchar(2) column. This is meant to run only after
        /// CheckAlterPrefixTableColumn2 returns true, since adding an existing column fails.
        /// </summary>
        internal void AddAlterPrefixTableColumn2()
        {
            //2023/04/08 追加カラム・”xxx_糖尿病投薬のみ”
            string _tmpsql = @"
                ALTER TABLE {table}
                ADD [xxx_糖尿病投薬のみ] NVARCHAR(2) NULL
            ";
            _tmpsql = _tmpsql.Replace("{table}", this.PrefixTableName);

            mm50simple.mm40Database.doSqlQuery(_tmpsql);
        }

        /// <summary>
        /// True when the match table has at least one row whose MM_健診データ番号 equals the current
        /// surrogate key. doCreateView_RA uses the result to choose its direct or latest-year form.
        /// </summary>
        private bool blkdbNendochk(string nendo, string t突合結果)
        {
            bool rt = false;

            string _tmpsql = string.Empty;
            _tmpsql = @"
                select
			        a.[MM_年度]
		        from
			        {突合結果} as a
				where
					a.[MM_健診データ番号] = {健診データ.健診_健診データ番号}
            ";

            _tmpsql = _tmpsql.Replace("{健診データ.健診_健診データ番号}", mm50simple.mm40Database.sqlCString(this.mmActivePlugin.xSurrogateKey));
            _tmpsql = _tmpsql.Replace("{突合結果}", t突合結果);

            DataTable dt = mm50simple.mm40Database.doSqlQuery(_tmpsql);

            if (dt.Rows.Count > 0)
            {
                rt = true;
            }

            return rt;
        }

    }

}
