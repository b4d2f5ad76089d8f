-- Stand-in for the host's SQL Server database: the tables that the plug-in reads, with only the columns
-- that its SQL names, and sample rows. Load with: sqlite3 FILE < stubs/sample.sql
-- 団体 1 (mm40_001_…), insurer 123456 (kdb_123456_…).

create table [mm40_団体] ([団体番号] integer, [団体_個人識別キー] text);
insert into [mm40_団体] values (1, '個人_被保険者証番号+個人_生年月日');

create table [mm40_optHg_m保健指導レベルD] ([id] integer, [title] text);
insert into [mm40_optHg_m保健指導レベルD] values
  (1, '積極的支援'), (2, '動機付け支援'), (3, '情報提供'),
  (10, '情報提供（治受）'), (11, '情報提供（治○）'), (12, '情報提供（受）'), (13, '情報提供');

create table [mm40_001_健診データ] (
  [健診_健診データ番号] integer, [個人_被保険者証番号] text, [個人_生年月日] text,
  [個人_名前漢字] text, [個人_名前カナ] text, [個人_性別] integer, [個人_年度末年齢] integer);
insert into [mm40_001_健診データ] values
  (101, '1001', '1960-05-01', '山田 太郎', 'ﾔﾏﾀﾞ ﾀﾛｳ', 1, 62),
  (102, '1001', '1960-05-01', '山田 太郎', 'ﾔﾏﾀﾞ ﾀﾛｳ', 1, 63),
  (103, '1002', '1970-01-01', NULL, 'ｻﾄｳ ﾊﾅｺ', 2, 51);

create table [mm40_001_共通_v] (
  [健診_健診データ番号] integer, [個人_被保険者証番号] text, [個人_生年月日] text, [年度] integer, [健診回数] integer,
  [身長] float, [体重] float, [ＢＭＩ] float, [危険因子_ＢＭＩ判定] integer, [腹囲] float, [危険因子_腹囲判定] integer,
  [中性脂肪] integer, [危険因子_中性脂肪判定] integer, [ＨＤＬコレステロール] integer, [危険因子_ＨＤＬコレステロール判定] integer,
  [ＡＳＴ] integer, [危険因子_ＡＳＴ判定] integer, [ＡＬＴ] integer, [危険因子_ＡＬＴ判定] integer, [γ－ＧＴ] integer, [危険因子_γ－ＧＴ判定] integer,
  [収縮期血圧] integer, [危険因子_収縮期血圧判定] integer, [拡張期血圧] integer, [危険因子_拡張期血圧判定] integer,
  [血清尿酸] float, [危険因子_尿酸判定] integer, [空腹時血糖] integer, [随時血糖] integer, [危険因子_血糖判定] integer,
  [ＨｂＡ１ｃ_ＮＧＳＰ] float, [危険因子_ＨｂＡ１ｃ判定] integer, [尿糖_テキスト] text, [危険因子_尿糖判定] integer,
  [血清クレアチニン] float, [危険因子_クレアチニン判定] integer, [腎機能_ｅＧＦＲ] float, [危険因子_ｅＧＦＲ判定] integer,
  [尿蛋白] integer, [尿蛋白_テキスト] text, [危険因子_尿蛋白判定] integer, [尿潜血_テキスト] text, [危険因子_尿潜血判定] integer,
  [ＬＤＬコレステロール] integer, [危険因子_ＬＤＬコレステロール判定] integer,
  [心電図所見１] text, [心電図所見２] text, [心電図所見３] text,
  [眼底検査_キースワグナー分類] integer, [眼底検査_キースワグナー分類_テキスト] text,
  [眼底検査_シェイエ分類Ｈ] integer, [眼底検査_シェイエ分類Ｈ_テキスト] text, [眼底検査_シェイエ分類Ｓ_テキスト] text,
  [危険因子_眼底ＫＷ分類判定] integer, [危険因子_眼底Ｈ判定] integer, [危険因子_眼底Ｓ判定] integer,
  [ヘマトクリット値] float, [危険因子_ヘマトクリット判定] integer, [血色素量] float, [危険因子_血色素判定] integer,
  [腎機能_ＣＫＤ重症度分類] text, [服薬２_血糖] integer, [メタボ_判定結果] text, [危険因子_メタボリック判定] integer,
  [階層化_ステップ４] integer, [階層化_ステップ４_治療中] integer, [階層化_受診勧奨] integer, [危険因子_階層化判定] integer);
insert into [mm40_001_共通_v] ([健診_健診データ番号], [個人_被保険者証番号], [個人_生年月日], [年度], [健診回数],
  [身長], [体重], [ＢＭＩ], [腹囲], [収縮期血圧], [拡張期血圧], [空腹時血糖], [ＨｂＡ１ｃ_ＮＧＳＰ], [危険因子_ＨｂＡ１ｃ判定],
  [腎機能_ｅＧＦＲ], [尿蛋白], [尿蛋白_テキスト], [心電図所見１], [眼底検査_キースワグナー分類], [眼底検査_キースワグナー分類_テキスト],
  [メタボ_判定結果], [階層化_ステップ４], [階層化_ステップ４_治療中], [階層化_受診勧奨], [危険因子_階層化判定]) values
  (101, '1001', '1960-05-01', 2022, 1, 170.0, 72.5, 25.1, 88.0, 138, 86, 118, 6.1, 2, 62.0, 0, '－', '異常なし', 1, 'Ⅰ', '予備群', 3, 1, 0, 1),
  (102, '1001', '1960-05-01', 2023, 1, 170.0, 74.0, 25.6, 90.0, 142, 90, 131, 6.8, 3, 58.0, 1, '±', 'ST低下', NULL, NULL, '該当', 2, 0, 1, 2),
  (103, '1002', '1970-01-01', 2021, 1, 158.0, 50.0, 20.0, 70.0, 118, 72, 90, 5.4, 1, 80.0, 0, '－', '異常なし', NULL, NULL, '非該当', 3, 0, 0, 1);

-- The insurer's KDB table, before the four newer medication columns were added.
create table [kdb_123456_xxx_ReportsAggregated_A] (
  [xxx_サロゲートキー] text, [xxx_被保険者証番号] text, [xxx_生年月日] text, [xxx_性別] integer,
  [xxx_氏名] text, [xxx_氏名カナ] text, [xxx_年齢] integer, [xxx_年度一意識別キー] integer,
  [xxx_高血圧症] text, [xxx_脂質異常症] text, [xxx_糖尿病] text, [xxx_１型糖尿病] text, [xxx_網膜症] text, [xxx_腎症] text,
  [xxx_神経障害] text, [xxx_地域包括診療料等] text, [xxx_動脈硬化症] text, [xxx_脳卒中] text, [xxx_脳出血] text, [xxx_脳梗塞] text,
  [xxx_虚血性心疾患] text, [xxx_心筋梗塞] text, [xxx_狭心症] text, [xxx_慢性腎臓病] text, [xxx_脂肪肝] text, [xxx_高尿酸血症] text,
  [xxx_歯肉炎・歯周病] text, [xxx_αＧＩ] text, [xxx_ＳＵ剤] text, [xxx_グリニド] text, [xxx_ビグアナイド] text,
  [xxx_インスリン抵抗] text, [xxx_ＤＰＰ４阻害剤] text, [xxx_インスリン注射] text,
  [xxx_糖尿病投薬治療] text, [xxx_高血圧症投薬治療] text, [xxx_脂質異常症投薬治療] text, [xxx_脳卒中投薬治療] text,
  [xxx_虚血性心疾患投薬治療] text, [xxx_HｂA１ｃ検査] text, [xxx_生活習慣病管理料] text, [xxx_栄養指導料] text);
insert into [kdb_123456_xxx_ReportsAggregated_A] ([xxx_サロゲートキー], [xxx_被保険者証番号], [xxx_生年月日], [xxx_性別],
  [xxx_氏名], [xxx_氏名カナ], [xxx_年齢], [xxx_年度一意識別キー],
  [xxx_高血圧症], [xxx_糖尿病], [xxx_αＧＩ], [xxx_高血圧症投薬治療], [xxx_糖尿病投薬治療], [xxx_HｂA１ｃ検査]) values
  ('K001', '1001', '1960-05-01', 1, '山田 太郎', 'ﾔﾏﾀﾞ ﾀﾛｳ', 62, 2022, '○', NULL, NULL, '○', NULL, NULL),
  ('K002', '1001', '1960-05-01', 1, '山田 太郎', 'ﾔﾏﾀﾞ ﾀﾛｳ', 63, 2023, '○', '○', '○', '○', '○', '○');

create table [kdb_123456_d001_突合結果] (
  [KDB_サロゲートキー] text, [MM_健診データ番号] integer, [MM_年度] integer,
  [KDB_被保険者証番号] text, [KDB_生年月日] text, [KDB_性別] integer, [KDB_氏名カナ] text);
insert into [kdb_123456_d001_突合結果] values
  ('K001', 101, 2022, '1001', '1960-05-01', 1, 'ﾔﾏﾀﾞ ﾀﾛｳ'),
  ('K002', 102, 2023, '1001', '1960-05-01', 1, 'ﾔﾏﾀﾞ ﾀﾛｳ');
