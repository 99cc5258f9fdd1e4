/*
 * Builds a WPF FlowDocument that shows one set of detailed analysis results, both on screen and
 * for printing, from a data context that implements IDetailedResultsViewModel. When the
 * DataContext changes, the graph cache is emptied and the control's own flowDocument is refilled,
 * with live graph controls embedded in it. PrintDetails fills a new page-sized document instead,
 * adding the task titles and bitmap snapshots of the cached graph views. FillDocument writes a
 * details paragraph, then one table for each non-empty result collection, then the graphs. The
 * many table overloads reshape their input into a few shared layouts. Static print settings and a
 * static alternating-row flag control how every row and cell is styled.
 */
namespace EvleZo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using EvleZo.Properties;

    using MethodicDescriptionLib;

    using Wintellect.PowerCollections;

    /// <summary>
    /// Логика взаимодействия для viewDetailedResults.xaml
    /// </summary>
    public partial class viewDetailedResults
    {
        /// <summary>
        /// Кэш для отображаемых графиков.
        /// </summary>
        private static readonly Dictionary<string, viewGraphResults> displayed;

        /// <summary>
        /// Признак чередующейся строки таблицы.
        /// </summary>
        private static bool isAlterRow;

        /// <summary>
        /// Runs once, before the type is first used, so the cache exists and the print settings
        /// start at their defaults. Because the settings are static, a value assigned later through
        /// the properties affects every instance and every later fill.
        /// </summary>
        static viewDetailedResults()
        {
            // Graph views keyed by graph title. CreateGraphs fills this only when it is empty, and
            // OnDataContextChanged empties it, so later fills of any document reuse the same view
            // objects until the data context changes again.
            displayed = new Dictionary<string, viewGraphResults>();
            InitDefaultSettings();
        }

        /// <summary>
        /// Размер шрифта значений для печати.
        /// </summary>
        public static double CellFontSize { get; set; }

        /// <summary>
        /// Размер шрифта заголовков для печати.
        /// </summary>
        public static double TitleFontSize { get; set; }

        /// <summary>
        /// Цвет фона каждой второй строки таблицы при печати.
        /// </summary>
        public static Brush AlterRowBackground { get; set; }

        /// <summary>
        /// Цвет фона ячеек-заголовков для печати --
        /// =NULL, если любой цвет фона.
        /// </summary>
        public static Brush HeaderCellBackground { get; set; }

        /// <summary>
        /// Цвет текста в ячейках-заголовках для печати --
        /// =NULL, если любой цвет текста.
        /// </summary>
        public static Brush HeaderCellForeground { get; set; }

        /// <summary>
        /// Признак использования отдельного стиля ячеек для названия образца.
        /// </summary>
        public static bool UseHeaderGroupStyle { get; set; }

        /// <summary>
        /// Цвет фона ячеек-заголовков с названием образца для печати.
        /// </summary>
        public static Brush HeaderGroupCellBackground { get; set; }

        /// <summary>
        /// Цвет текста ячеек-заголовков с названием образца для печати.
        /// </summary>
        public static Brush HeaderGroupCellForeground { get; set; }

        /// <summary>
        /// Признак использования повернутых таблиц для отображения результатов каналов.
        /// </summary>
        public static bool UseRotatedTables { get; set; }

        /// <summary>
        /// Метод инициализации параметров по умолчанию.
        /// </summary>
        private static void InitDefaultSettings()
        {
            CellFontSize = 14;
            TitleFontSize = 14;
            AlterRowBackground = Brushes.LightGray;
            HeaderCellBackground = Brushes.Gray;
            HeaderCellForeground = Brushes.White;
            // With this false, each sample's caption row is built by CreateValueRow with
            // header-styled caption cells. With it true, CreateGroupHeaderRow is used with plain
            // cells, and those cells take the group colours from the row.
            UseHeaderGroupStyle = false;
            HeaderGroupCellBackground = Brushes.DarkGray;
            HeaderGroupCellForeground = Brushes.White;
            // True by default, so FillDocument and the sample-keyed overload both pick the layouts
            // in which result keys become columns and each sample takes one row.
            UseRotatedTables = true;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public viewDetailedResults()
        {
            // InitializeComponent must run first so that flowDocument exists before any
            // DataContext change reaches OnDataContextChanged.
            this.InitializeComponent();
            // The descriptor attaches a value-changed callback for the DataContext dependency
            // property on this instance. FromProperty can return null, which is why the callback
            // is only added when a descriptor is found.
            var dpd = DependencyPropertyDescriptor.FromProperty(DataContextProperty, typeof(viewDetailedResults));
            if (dpd != null)
            {
                dpd.AddValueChanged(this, this.OnDataContextChanged);
            }
        }

        /// <summary>
        /// Метод заполнения документа информацией для печати.
        /// </summary>
        /// <param name="flowDoc">Документ для заполнения.</param>
        private void FillDocument(FlowDocument flowDoc)
        {
            // On-screen fill: graphs go in as live controls instead of bitmaps, and no title
            // paragraphs are added.
            this.FillDocument(flowDoc, false, false);
        }

        /// <summary>
        /// Метод заполнения документа информацией для печати.
        /// </summary>
        /// <param name="flowDoc">Документ для заполнения.</param>
        /// <param name="useRender">Признак использования рендера для отрисовки документа.</param>
        /// <param name="drawtitle">Признак необходимости добавления заголовка.</param>
        private void FillDocument(FlowDocument flowDoc, bool useRender, bool drawtitle)
        {
            // Очищаем документ
            var blocks = flowDoc.Blocks.OfType<BlockUIContainer>().ToList();
            // The BlockUIContainer blocks are captured before Clear, and their Child is set to
            // null afterwards. A UIElement can have only one logical parent, so the cached graph
            // views must be detached from their old containers before renderGraph can place them
            // in a new one.
            flowDoc.Blocks.Clear();
            foreach (var block in blocks)
            {
                block.Child = null;
            }

            // Добавляем информацию из вью
            if (this.DataContext is IDetailedResultsViewModel item)
            {
                // Everything below runs only when DataContext is an IDetailedResultsViewModel; for
                // any other value, including null, the document stays empty after the clear. Only
                // PrintDetails passes true here, so only the printed page starts with the two task
                // titles.
                if (drawtitle)
                {
                    flowDoc.Blocks.Add(CreateTitleParagraph(item.TaskTitle));
                    flowDoc.Blocks.Add(CreateTitleParagraph(item.TaskTitle2));
                }

                // The details paragraph is a run of bold caption and value pairs, each ending in
                // its own line break. The two extra LineBreaks below add a blank line between the
                // groups: methodic, series and date; device model and device; status and comment.
                Paragraph reportDetailsParagraph = new Paragraph
                {
                    FontSize = CellFontSize,
                    TextAlignment = TextAlignment.Left,
                    FontWeight = FontWeights.Normal
                };
                AddInfoToParagraph(reportDetailsParagraph, DetailedResultsRes.MethodicWord, item.Methodic);
                AddInfoToParagraph(reportDetailsParagraph, DetailedResultsRes.SerieWord, item.Serie);
                AddInfoToParagraph(reportDetailsParagraph, DetailedResultsRes.DateWord, item.Date);
                reportDetailsParagraph.Inlines.Add(new LineBreak());
                AddInfoToParagraph(reportDetailsParagraph, DetailedResultsRes.DeviceModelText, item.DeviceModel);
                AddInfoToParagraph(reportDetailsParagraph, DetailedResultsRes.DeviceText, item.Device);
                reportDetailsParagraph.Inlines.Add(new LineBreak());
                AddInfoToParagraph(reportDetailsParagraph, DetailedResultsRes.StatusWord, item.ErrorFlag);
                AddInfoToParagraph(reportDetailsParagraph, DetailedResultsRes.CommentWord, item.Comment);
                flowDoc.Blocks.Add(reportDetailsParagraph);

                // Tables are added in a fixed order. Each one appears only when its collection is
                // non-empty, so an empty collection adds neither a title nor a table.
                if (item.SampleResults.Count > 0)
                {
                    // The last argument is isForReagents, which CreateCommonResultsTable inverts.
                    // Sample results therefore get a biomaterial column and reagent results do
                    // not.
                    CreateCommonResultsTable(item.SampleResults, DetailedResultsRes.SampleResultsText, flowDoc, false);
                }

                if (item.ReagentResults.Count > 0)
                {
                    CreateCommonResultsTable(item.ReagentResults, DetailedResultsRes.ReagentResultsText, flowDoc, true);
                }

                // Сгруппированные поканально/пообразцово дополнительные результаты
                if (item.SampleMixChannelAdditionalResults.Count > 0)
                {
                    CreateAdditionalResultsTable(item.SampleMixChannelAdditionalResults, DetailedResultsRes.AdditionalResultsForSamplesMixesChannelsText, flowDoc);
                }

                // Сгруппированные по часам для всех каналов дополнительные результаты
                if (item.SampleMixAdditionalResults.Count > 0)
                {
                    // These three collections switch between the rotated and the ordinary builder
                    // here. The others always go to CreateAdditionalResultsTable, where overload
                    // resolution on the argument type picks the layout.
                    if (UseRotatedTables)
                    {
                        CreateRotatedAdditionalResultsTable(item.SampleMixAdditionalResults, DetailedResultsRes.AdditionalResultsForSamplesMixesText, flowDoc);
                    }
                    else
                    {
                        CreateAdditionalResultsTable(item.SampleMixAdditionalResults, DetailedResultsRes.AdditionalResultsForSamplesMixesText, flowDoc);
                    }
                }

                // Сгруппированные по образцу и по информации канала дополнительные результаты
                if (item.SampleChannelAdditionalResults.Count > 0)
                {
                    if (UseRotatedTables)
                    {
                        CreateRotatedAdditionalResultsTable(item.SampleChannelAdditionalResults, DetailedResultsRes.AdditionalResultsForSamplesChannelsText, flowDoc);
                    }
                    else
                    {
                        CreateAdditionalResultsTable(item.SampleChannelAdditionalResults, DetailedResultsRes.AdditionalResultsForSamplesChannelsText, flowDoc);
                    }
                }

                // Сгруппированные по образцу дополнительные результаты
                if (item.SampleAdditionalResults.Count > 0)
                {
                    CreateAdditionalResultsTable(item.SampleAdditionalResults, DetailedResultsRes.AdditionalResultsForSamplesText, flowDoc);
                }

                // Сгруппированные по информации канала дополнительные результаты
                if (item.ChannelMixAdditionalResults.Count > 0)
                {
                    if (UseRotatedTables)
                    {
                        CreateRotatedAdditionalResultsTable(item.ChannelMixAdditionalResults, DetailedResultsRes.AdditionalResultsForMixesChannelsText, flowDoc);
                    }
                    else
                    {
                        CreateAdditionalResultsTable(item.ChannelMixAdditionalResults, DetailedResultsRes.AdditionalResultsForMixesChannelsText, flowDoc);
                    }
                }

                // Сгруппированные по часам дополнительные результаты
                if (item.MixAdditionalResults.Count > 0)
                {
                    CreateAdditionalResultsTable(item.MixAdditionalResults, DetailedResultsRes.AdditionalResultsForMixesText, flowDoc);
                }

                // Сгруппированные по информации каналов дополнительные результаты
                if (item.ChannelAdditionalResults.Count > 0)
                {
                    CreateAdditionalResultsTable(item.ChannelAdditionalResults, DetailedResultsRes.AdditionalResultsForChannelsText, flowDoc);
                }

                // Дополнительные результаты
                if (item.AdditionalResults.Count > 0)
                {
                    CreateAdditionalResultsTable(item.AdditionalResults, DetailedResultsRes.AdditionalResultsText, flowDoc);
                }

                // Графики
                if (item.Graphs.Count > 0)
                {
                    // Graphs come last, after all the tables. useRender is false on screen and
                    // true when printing.
                    CreateGraphs(item.Graphs, flowDoc, useRender);
                }
            }
        }

        /// <summary>
        /// Метод обработки изменения источника данных для отображения.
        /// </summary>
        /// <param name="sender">Объект, инциировавший событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnDataContextChanged(object sender, EventArgs e)
        {
            // Emptying the static cache before the refill makes CreateGraphs build new views from
            // the new view model. Without this, the graphs of the previous item would be shown
            // again.
            displayed.Clear();
            this.FillDocument(this.flowDocument);
        }

        /// <summary>
        /// Метод создания графиков по результатам обработки.
        /// </summary>
        /// <param name="graphs">Описание и данные графиков.</param>
        /// <param name="flowDoc">Документ.</param>
        /// <param name="useRender">Флаг использования рендера для отрисовки графика.</param>
        private static void CreateGraphs(Dictionary<string, Dictionary<GraphComponentDescription, object>> graphs, FlowDocument flowDoc, bool useRender)
        {
            // With an empty cache, one view is built from each graph's component data, cached
            // under its title and added to the document. With a non-empty cache, the graphs
            // argument is not read at all, and the cached views are added again in cache order.
            // This is the case on the print path after an on-screen fill.
            if (displayed.Count == 0)
            {
                foreach (KeyValuePair<string, Dictionary<GraphComponentDescription, object>> graph in graphs)
                {
                    var graphView = new viewGraphResults(graph.Value);
                    displayed.Add(graph.Key, graphView);
                    renderGraph(graph.Key, graphView, flowDoc, useRender);
                }
            }
            else
            {
                foreach (KeyValuePair<string, viewGraphResults> item in displayed)
                {
                    renderGraph(item.Key, item.Value, flowDoc, useRender);
                }
            }
        }

        /// <summary>
        /// Метод рендеринга графиков.
        /// </summary>
        /// <param name="title">Заголовок графика.</param>
        /// <param name="graph">Отображаемый график.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        /// <param name="useRender">Признак использования рендера для отрисовки графика.</param>
        private static void renderGraph(string title, UIElement graph, FlowDocument flowDoc, bool useRender)
        {
            // Each graph is preceded by a bold, centred title paragraph made of its key and a
            // colon, for example "Pressure:".
            flowDoc.Blocks.Add(CreateTitleParagraph(title + ":"));
            if (useRender)
            {
                // Snapshot path: the view is drawn into a fixed 1300 × 300 pixel bitmap at 96 DPI,
                // which is 1300 × 300 device-independent units, and the image is placed in a
                // paragraph. The live view keeps its current parent, so it never has to move into
                // the print document.
                var rtb = new RenderTargetBitmap(
                    1300, 300, // Ширина и высота на бумаге для печати.
                    96d, 96d, // Размер в точках на дюйм
                    PixelFormats.Pbgra32); // Формат пикселей Pbgra32
                rtb.Render(graph);

                var printImage = new Image
                {
                    Source = rtb
                };
                var paragraph = new Paragraph();
                paragraph.Inlines.Add(printImage);
                flowDoc.Blocks.Add(paragraph);
            }
            else
            {
                // Live path: the view itself becomes the child of a new container. This only works
                // if the view has no other parent, which is why FillDocument detaches the old
                // containers first.
                flowDoc.Blocks.Add(new BlockUIContainer(graph));
            }
        }

        /// <summary>
        /// Метод создания таблицы с результатами.
        /// </summary>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateAdditionalResultsTable(Dictionary<string, string> dataResults, string title, FlowDocument flowDoc)
        {
            // A flat key/value map is wrapped as one unnamed group. The empty name means the
            // string-keyed builder adds no caption row, and every key becomes a labelled sub-row
            // under a single "Value" column. For example, {"a": "1", "b": "2"} gives two rows, a |
            // 1 and b | 2.
            var sumDataResults = new List<Pair<string, Dictionary<string, Dictionary<string, string>>>>
                                     {
                                         new Pair<string, Dictionary<string, Dictionary<string, string>>>(
                                             string.Empty,
                                             new Dictionary<string, Dictionary<string, string>>
                                                 {
                                                     {
                                                         DetailedResultsRes.Value,
                                                         dataResults
                                                     }
                                                 })
                                     };
            CreateAdditionalResultsTable(sumDataResults, title, flowDoc);
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по образцу и по информации канала результатами.
        /// </summary>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateAdditionalResultsTable(Dictionary<string, Dictionary<string, string>> dataResults, string title, FlowDocument flowDoc)
        {
            // Each outer key becomes a named caption row, and its inner entries become labelled
            // sub-rows below it, all under one "Value" column. Rows follow the enumeration order
            // of the dictionaries.
            var sumDataResults = new List<Pair<string, Dictionary<string, Dictionary<string, string>>>>();
            foreach (KeyValuePair<string, Dictionary<string, string>> item in dataResults)
            {
                sumDataResults.Add(
                    new Pair<string, Dictionary<string, Dictionary<string, string>>>(
                        item.Key,
                        new Dictionary<string, Dictionary<string, string>>
                            {
                                { DetailedResultsRes.Value, item.Value }
                            }));
            }

            CreateAdditionalResultsTable(sumDataResults, title, flowDoc);
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по образцу и по информации канала результатами.
        /// </summary>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateAdditionalResultsTable(IEnumerable<Pair<SampleDetailedInfo, Dictionary<string, string>>> dataResults, string title, FlowDocument flowDoc)
        {
            // Rotated: each sample becomes one row of the three-level sample layout. Its result
            // keys become sub-columns under a single "Value" group, and the third header level is
            // blank because each value is wrapped under an empty key.
            if (UseRotatedTables)
            {
                var table = new List<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>>();
                foreach (var sample in dataResults)
                {
                    var tableItem = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
                    var channelData = new Dictionary<string, Dictionary<string, string>>();

                    foreach (var result in sample.Second)
                    {
                        channelData.Add(result.Key, new Dictionary<string, string> { { string.Empty, result.Value } });
                    }

                    tableItem.Add(DetailedResultsRes.Value, channelData);
                    table.Add(
                        new Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(sample.First, tableItem));
                }

                CreateAdditionalResultsTable(table, title, flowDoc);
            }
            else
            {
                // Non-rotated: each sample becomes a caption row headed by its name, with its
                // results as sub-rows in one "Value" column. In this layout the biomaterial and
                // positions fields of the sample are not shown.
                var sumDataResults = new List<Pair<string, Dictionary<string, Dictionary<string, string>>>>();
                foreach (var sample in dataResults)
                {
                    sumDataResults.Add(new Pair<string, Dictionary<string, Dictionary<string, string>>>(
                        sample.First.Name,
                        new Dictionary<string, Dictionary<string, string>> { { DetailedResultsRes.Value, sample.Second } }));
                }

                CreateAdditionalResultsTable(sumDataResults, title, flowDoc);
            }
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по образцу и по информации канала повернутыми результатами.
        /// </summary>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateRotatedAdditionalResultsTable(Dictionary<string, Dictionary<string, Dictionary<string, string>>> dataResults, string title, FlowDocument flowDoc)
        {
            // Transposes a three-level map. Outer keys become top header groups, middle keys
            // become the sub-columns under them, and innermost keys become the body rows. Each
            // value lands at the row of its innermost key, under its outer key and middle key.
            flowDoc.Blocks.Add(CreateTitleParagraph(title));

            Table table = CreateTable();

            var headerRowGroup = new TableRowGroup();

            // Строки заголовка
            var headerRow = CreateHeaderRow();
            var subHeaderRow = CreateHeaderRow();
            var headerCell = CreateHeaderCell(DetailedResultsRes.ResultWord);
            // The "Result" caption spans both header rows, so the sub-header row begins directly
            // under the first group's cell.
            headerCell.RowSpan = 2;
            headerRow.Cells.Add(headerCell);
            headerRowGroup.Rows.Add(headerRow);
            headerRowGroup.Rows.Add(subHeaderRow);

            // Столбец заголовка
            table.RowGroups.Add(headerRowGroup);

            // Признаковые данные по колонкам
            var columnResultDictionary = new Dictionary<string, Dictionary<string, Pair<int, int>>>();

            // Признаковые данные по строкам
            var rowResultDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            // Проход по всей таблице для получения списка колонок заголовка
            foreach (var rowDictionary in dataResults)
            {
                // First pass. For each outer key it collects the set of middle keys as column
                // slots, each holding -1 until the header pass assigns an index. It also regroups
                // the values by innermost key, so that each innermost key becomes one body row.
                Dictionary<string, Pair<int, int>> colsDictionary;
                if (columnResultDictionary.ContainsKey(rowDictionary.Key))
                {
                    colsDictionary = columnResultDictionary[rowDictionary.Key];
                }
                else
                {
                    colsDictionary = new Dictionary<string, Pair<int, int>>();
                    columnResultDictionary.Add(rowDictionary.Key, colsDictionary);
                }

                foreach (var colDictionary in rowDictionary.Value)
                {
                    if (!colsDictionary.ContainsKey(colDictionary.Key))
                    {
                        colsDictionary.Add(colDictionary.Key, new Pair<int, int>(-1, -1));
                    }
                    foreach (var cellDictionary in colDictionary.Value)
                    {
                        if (!rowResultDictionary.ContainsKey(cellDictionary.Key))
                        {
                            rowResultDictionary.Add(
                                cellDictionary.Key,
                                new Dictionary<string, Dictionary<string, string>>());
                        }

                        if (!rowResultDictionary[cellDictionary.Key].ContainsKey(rowDictionary.Key))
                        {
                            rowResultDictionary[cellDictionary.Key].Add(
                                rowDictionary.Key,
                                new Dictionary<string, string>());
                        }

                        if (!rowResultDictionary[cellDictionary.Key][rowDictionary.Key].ContainsKey(colDictionary.Key))
                        {
                            rowResultDictionary[cellDictionary.Key][rowDictionary.Key].Add(colDictionary.Key, cellDictionary.Value);
                        }
                    }
                }
            }

            // Header pass. Slots are numbered left to right in the enumeration order of the
            // collected dictionaries. For example, {G1: {c1, c2}, G2: {c3}} gives c1 = 0, c2 = 1
            // and c3 = 2, and G1 spans two columns. The body pass looks slots up by key, so it
            // stays aligned with the header.
            int colCounter = 0;

            // Заголовок
            foreach (var colDictionary in columnResultDictionary)
            {
                var cell = CreateHeaderCell(colDictionary.Key);
                headerRow.Cells.Add(cell);

                foreach (var subColDictionary in colDictionary.Value)
                {
                    var subCell = CreateHeaderCell(subColDictionary.Key);
                    subHeaderRow.Cells.Add(subCell);
                    subColDictionary.Value.First = colCounter;

                    colCounter++;
                }

                // A group without sub-columns keeps the default span of one.
                if (colDictionary.Value.Count > 0)
                {
                    cell.ColumnSpan = colDictionary.Value.Count;
                }
            }

            // Проход по таблице для заполнения строк
            var bodyRowGroup = new TableRowGroup();
            foreach (var rowDictionary in rowResultDictionary)
            {
                // Each body row gets its caption cell and then one empty cell per slot. Indexing
                // by slot + 1 (to skip the caption column) therefore never runs past the end of
                // the row. For example, with the slots above, a row whose only value is at G2/c3
                // gets its text in cell 3.
                var row = UseHeaderGroupStyle ? CreateGroupHeaderRow() : CreateValueRow();
                bodyRowGroup.Rows.Add(row);
                var rowHeaderCell = UseHeaderGroupStyle
                    ? CreateCell(rowDictionary.Key)
                    : CreateHeaderCell(rowDictionary.Key);
                // Caption text is left-aligned with a left margin of 5 and a right margin of 2.
                // GetColumnWidth adds these margins when it sizes the caption column.
                rowHeaderCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                rowHeaderCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                row.Cells.Add(rowHeaderCell);

                for (int i = 0; i < colCounter; i++)
                {
                    row.Cells.Add(new TableCell());
                }

                foreach (var sample in rowDictionary.Value)
                {
                    if (columnResultDictionary.ContainsKey(sample.Key))
                    {
                        var subCols = columnResultDictionary[sample.Key];
                        foreach (var sampleColValue in sample.Value)
                        {
                            if (subCols.ContainsKey(sampleColValue.Key))
                            {
                                row.Cells[subCols[sampleColValue.Key].First + 1].Blocks.Add(
                                    CreateParagraph(sampleColValue.Value));
                            }
                        }
                    }
                }
            }

            // Only the caption column gets a fixed width, measured from the first cell of each
            // body row; the header row is not measured. The data columns get no TableColumn
            // entries here.
            double columnWidth = GetColumnWidth(bodyRowGroup, 0);
            table.Columns.Add(
                new TableColumn
                    {
                        Width = new GridLength(
                            columnWidth,
                            GridUnitType.Pixel)
                    });

            table.RowGroups.Add(bodyRowGroup);
            flowDoc.Blocks.Add(table);
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по информации выбранного признака и по информации
        /// выбранного признака результатами.
        /// </summary>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateAdditionalResultsTable(Dictionary<string, Dictionary<string, Dictionary<string, string>>> dataResults, string title, FlowDocument flowDoc)
        {
            // Non-rotated three-level map: each outer key becomes a named caption row, each middle
            // key a column, and each innermost key a labelled sub-row under the caption. The loops
            // copy every level into new dictionaries with the same keys, and the resulting list
            // goes to the string-keyed builder.
            var sumDataResults = new List<Pair<string, Dictionary<string, Dictionary<string, string>>>>();
            foreach (var channelDictionary in dataResults)
            {
                var channelResult = new Dictionary<string, Dictionary<string, string>>();
                foreach (var mixDictionary in channelDictionary.Value)
                {
                    var mixResult = new Dictionary<string, string>();
                    foreach (var resultDictionary in mixDictionary.Value)
                    {
                        mixResult.Add(resultDictionary.Key, resultDictionary.Value);
                    }

                    channelResult.Add(mixDictionary.Key, mixResult);
                }

                sumDataResults.Add(new Pair<string, Dictionary<string, Dictionary<string, string>>>(channelDictionary.Key, channelResult));
            }

            CreateAdditionalResultsTable(sumDataResults, title, flowDoc);
        }

        /// <summary>
        /// Rotated counterpart for sample-keyed two-level results. Each value is wrapped under an
        /// empty innermost key, so in the three-level builder the middle keys become top header
        /// groups and the inner keys their sub-columns, with a blank third header level. Each
        /// sample takes exactly one body row.
        /// </summary>
        private static void CreateRotatedAdditionalResultsTable(IEnumerable<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, string>>>> dataResults, string title, FlowDocument flowDoc)
        {
            var table = new List<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>>();

            foreach (var item in dataResults)
            {
                var channelResult = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
                foreach (var mixDictionary in item.Second)
                {
                    var mixResult = new Dictionary<string, Dictionary<string, string>>();
                    foreach (var resultDictionary in mixDictionary.Value)
                    {
                        mixResult.Add(resultDictionary.Key, new Dictionary<string, string>() { { string.Empty, resultDictionary.Value } });
                    }

                    channelResult.Add(mixDictionary.Key, mixResult);
                }

                table.Add(new Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(item.First, channelResult));
            }

            CreateAdditionalResultsTable(table, title, flowDoc);
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по информации выбранного признака и по информации
        /// выбранного признака результатами.
        /// </summary>
        /// <typeparam name="TCellData">Тип ячейки.</typeparam>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateAdditionalResultsTable<TCellData>(IEnumerable<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, TCellData>>>> dataResults, string title, FlowDocument flowDoc)
        {
            // Same as the four-argument overload, with the biomaterial column switched on.
            CreateAdditionalResultsTable(dataResults, title, flowDoc, true);
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по информации выбранного признака и по информации
        /// выбранного признака результатами.
        /// </summary>
        /// <typeparam name="TCellData">Тип ячейки.</typeparam>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        /// <param name="addBiomaterialColumn">Признак необходимости добавления колонки биоматериала.</param>
        private static void CreateAdditionalResultsTable<TCellData>(IEnumerable<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, TCellData>>>> dataResults, string title, FlowDocument flowDoc, bool addBiomaterialColumn)
        {
            // The cell type decides how values are drawn: string values become plain cells, and
            // Pair<bool, string> values become cells coloured by the flag. Any other TCellData
            // returns before anything is added, not even the title.
            bool isResultACommonResult;
            if (typeof(TCellData).Equals(typeof(string)))
            {
                isResultACommonResult = false;
            }
            else if (typeof(TCellData).Equals(typeof(Pair<bool, string>)))
            {
                isResultACommonResult = true;
            }
            else
            {
                return;
            }

            flowDoc.Blocks.Add(CreateTitleParagraph(title));

            Table table = CreateTable();

            var headerRowGroup = new TableRowGroup();

            // Строка заголовка
            var headerRow = CreateHeaderRow();
            var headerCell = CreateHeaderCell(DetailedResultsRes.SampleIdText);
            headerRow.Cells.Add(headerCell);
            // Counts the leading caption columns: ID, the optional biomaterial column, and
            // positions. The same number is the body index of the first result column: 3 with
            // biomaterial, 2 without.
            int additionalInfoColumnNumber = 2;
            if (addBiomaterialColumn)
            {
                var biomaterialHeaderCell = CreateHeaderCell(DetailedResultsRes.BiomaterialWord);
                biomaterialHeaderCell.RowSpan = 2;
                headerRow.Cells.Add(biomaterialHeaderCell);
                additionalInfoColumnNumber = 3;
            }

            var sampleNameHeaderCell = CreateHeaderCell(DetailedResultsRes.SamplePosText);
            sampleNameHeaderCell.RowSpan = 2;
            headerRow.Cells.Add(sampleNameHeaderCell);
            headerRowGroup.Rows.Add(headerRow);
            table.RowGroups.Add(headerRowGroup);

            var bodyRowGroup = new TableRowGroup();
            var resultColumnKeys = new List<string>();

            // Проход по таблице для заполнения
            foreach (var sampleAdditionalResultsRow in dataResults)
            {
                // Holds this sample's sub-rows by inner key, so every result column of one inner
                // key shares a single row. It is recreated for each sample, so sub-rows never mix
                // between samples.
                var resultRows = new Dictionary<string, TableRow>();
                var row = UseHeaderGroupStyle ? CreateGroupHeaderRow() : CreateValueRow();
                // A null sample info adds no caption row to the table.
                if (sampleAdditionalResultsRow.First != null)
                {
                    bodyRowGroup.Rows.Add(row);
                    var sampleIdCell = UseHeaderGroupStyle
                                           ? CreateCell(sampleAdditionalResultsRow.First.Name)
                                           : CreateHeaderCell(sampleAdditionalResultsRow.First.Name);
                    sampleIdCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                    sampleIdCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                    row.Cells.Add(sampleIdCell);

                    if (addBiomaterialColumn)
                    {
                        var biomaterialCell = UseHeaderGroupStyle
                                                  ? CreateCell(sampleAdditionalResultsRow.First.Biomaterial)
                                                  : CreateHeaderCell(sampleAdditionalResultsRow.First.Biomaterial);
                        biomaterialCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                        biomaterialCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                        row.Cells.Add(biomaterialCell);
                    }

                    var positionsCell = UseHeaderGroupStyle
                                            ? CreateCell(sampleAdditionalResultsRow.First.Positions)
                                            : CreateHeaderCell(sampleAdditionalResultsRow.First.Positions);
                    positionsCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                    positionsCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                    row.Cells.Add(positionsCell);

                    // Adds one filler for each result column already known, so the new row starts
                    // as wide as the header. For example, with biomaterial and two known result
                    // keys the header has 5 cells, and the row gets 3 caption cells plus 2
                    // fillers.
                    for (int i = 0; i < headerRow.Cells.Count - additionalInfoColumnNumber; i++)
                    {
                        row.Cells.Add(CreateCell(string.Empty));
                    }
                }

                foreach (var sampleResultsRow in sampleAdditionalResultsRow.Second)
                {
                    // Добавляем ячейку с заголовком, если ее ранее не было
                    if (!resultColumnKeys.Contains(sampleResultsRow.Key))
                    {
                        headerRow.Cells.Add(CreateHeaderCell(sampleResultsRow.Key));
                        resultColumnKeys.Add(sampleResultsRow.Key);
                        foreach (var bodyRow in bodyRowGroup.Rows)
                        {
                            bodyRow.Cells.Add(new TableCell());
                        }
                    }

                    // Индекс, под которым храниться искомая колонка
                    int index = resultColumnKeys.IndexOf(sampleResultsRow.Key) + additionalInfoColumnNumber;

                    // Добавляем информацию в строку
                    if (sampleResultsRow.Value.Count == 1 && sampleResultsRow.Value.First().Key == string.Empty)
                    {
                        // TCellData is generic, so the value is converted to Pair<bool, string> by
                        // casting through object. This branch is only taken after the type check
                        // at the top has confirmed that type.
                        row.Cells[index] = isResultACommonResult
                                               ? CreateCell((Pair<bool, string>)(object)sampleResultsRow.Value.First().Value)
                                               : CreateCell(sampleResultsRow.Value.First().Value as string);
                    }
                    else
                    {
                        foreach (var sampleChannelResultsRow in sampleResultsRow.Value)
                        {
                            TableRow sampleChannelResultsValueRow;
                            // A sub-row is created the first time its inner key appears for this
                            // sample. It has a right-aligned label in a header-styled cell,
                            // indented by 30 units, and string fillers up to the current header
                            // width minus the label cell. The label sits in column 0, so the
                            // biomaterial and positions columns of a sub-row hold empty cells.
                            if (resultRows.TryGetValue(sampleChannelResultsRow.Key, out sampleChannelResultsValueRow) == false)
                            {
                                sampleChannelResultsValueRow = CreateValueRow();
                                var channelIdCell = CreateHeaderCell(sampleChannelResultsRow.Key);
                                channelIdCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Right;
                                channelIdCell.Blocks.FirstBlock.Margin = new Thickness(30, 0, 5, 0);
                                sampleChannelResultsValueRow.Cells.Add(channelIdCell);
                                bodyRowGroup.Rows.Add(sampleChannelResultsValueRow);
                                for (int i = 0; i < headerRow.Cells.Count - 1; i++)
                                {
                                    sampleChannelResultsValueRow.Cells.Add(CreateCell(string.Empty));
                                }

                                resultRows.Add(sampleChannelResultsRow.Key, sampleChannelResultsValueRow);
                            }

                            // Добавляем информацию в строку
                            sampleChannelResultsValueRow.Cells[index] = isResultACommonResult
                                                                            ? CreateCell(
                                                                                (Pair<bool, string>)
                                                                                (object)sampleChannelResultsRow.Value)
                                                                            : CreateCell(
                                                                                sampleChannelResultsRow.Value
                                                                                as string);
                        }
                    }
                }
            }

            // Only the caption columns get fixed widths, each measured from the body rows. The
            // positions column is at index additionalInfoColumnNumber − 1, which is 2 with
            // biomaterial and 1 without.
            double columnWidth = GetColumnWidth(bodyRowGroup, 0);
            table.Columns.Add(
                new TableColumn
                    {
                        Width = new GridLength(
                            columnWidth,
                            GridUnitType.Pixel)
                    });

            if (addBiomaterialColumn)
            {
                columnWidth = GetColumnWidth(bodyRowGroup, 1);
                table.Columns.Add(
                    new TableColumn
                    {
                        Width = new GridLength(
                            columnWidth,
                            GridUnitType.Pixel)
                    });
            }

            columnWidth = GetColumnWidth(bodyRowGroup, additionalInfoColumnNumber - 1);
            table.Columns.Add(
                new TableColumn
                {
                    Width = new GridLength(
                        columnWidth,
                        GridUnitType.Pixel)
                });

            table.RowGroups.Add(bodyRowGroup);
            flowDoc.Blocks.Add(table);
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по информации выбранного признака и по информации
        /// выбранного признака результатами.
        /// </summary>
        /// <typeparam name="TCellData">Тип ячейки.</typeparam>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateAdditionalResultsTable<TCellData>(IEnumerable<Pair<string, Dictionary<string, Dictionary<string, TCellData>>>> dataResults, string title, FlowDocument flowDoc)
        {
            // Same type dispatch as the sample-keyed builder. Unsupported cell types add nothing
            // to the document.
            bool isResultACommonResult;
            if (typeof(TCellData).Equals(typeof(string)))
            {
                isResultACommonResult = false;
            }
            else if (typeof(TCellData).Equals(typeof(Pair<bool, string>)))
            {
                isResultACommonResult = true;
            }
            else
            {
                return;
            }

            flowDoc.Blocks.Add(CreateTitleParagraph(title));

            Table table = CreateTable();

            var headerRowGroup = new TableRowGroup();

            // Строка заголовка
            var headerRow = CreateHeaderRow();
            // A single blank caption header. Group names and sub-row labels share column 0, so
            // result columns start at index 1.
            var headerCell = CreateHeaderCell(string.Empty);
            headerRow.Cells.Add(headerCell);
            headerRowGroup.Rows.Add(headerRow);
            table.RowGroups.Add(headerRowGroup);

            var bodyRowGroup = new TableRowGroup();
            var resultColumnKeys = new List<string>();

            // Проход по таблице для заполнения
            foreach (var sampleAdditionalResultsRow in dataResults)
            {
                var resultRows = new Dictionary<string, TableRow>();
                var row = UseHeaderGroupStyle ? CreateGroupHeaderRow() : CreateValueRow();
                // A null or empty group name adds no caption row. This is how the flat key/value
                // overload ends up as a plain list of labelled rows.
                if (!string.IsNullOrEmpty(sampleAdditionalResultsRow.First))
                {
                    bodyRowGroup.Rows.Add(row);
                    var sampleIdCell = UseHeaderGroupStyle
                                           ? CreateCell(sampleAdditionalResultsRow.First)
                                           : CreateHeaderCell(sampleAdditionalResultsRow.First);
                    sampleIdCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                    sampleIdCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                    row.Cells.Add(sampleIdCell);

                    // Fillers match the current header width minus the caption cell, so indexing
                    // into the row stays within range.
                    for(int i = 0; i < headerRow.Cells.Count - 1; i++)
                    {
                        row.Cells.Add(CreateCell(string.Empty));
                    }
                }

                foreach (var sampleResultsRow in sampleAdditionalResultsRow.Second)
                {
                    // Добавляем ячейку с заголовком, если ее ранее не было
                    if (!resultColumnKeys.Contains(sampleResultsRow.Key))
                    {
                        headerRow.Cells.Add(CreateHeaderCell(sampleResultsRow.Key));
                        resultColumnKeys.Add(sampleResultsRow.Key);
                        foreach (var bodyRow in bodyRowGroup.Rows)
                        {
                            bodyRow.Cells.Add(new TableCell());
                        }
                    }

                    // Индекс, под которым храниться искомая колонка
                    int index = resultColumnKeys.IndexOf(sampleResultsRow.Key) + 1;

                    // Добавляем информацию в строку
                    if (sampleResultsRow.Value.Count == 1 && sampleResultsRow.Value.First().Key == string.Empty)
                    {
                        row.Cells[index] = isResultACommonResult
                            ? CreateCell((Pair<bool, string>)(object)sampleResultsRow.Value.First().Value)
                            : CreateCell(sampleResultsRow.Value.First().Value as string);
                    }
                    else
                    {
                        foreach (var sampleChannelResultsRow in sampleResultsRow.Value)
                        {
                            TableRow sampleChannelResultsValueRow;
                            if (resultRows.TryGetValue(sampleChannelResultsRow.Key, out sampleChannelResultsValueRow) == false)
                            {
                                sampleChannelResultsValueRow = CreateValueRow();
                                var channelIdCell = CreateHeaderCell(sampleChannelResultsRow.Key);
                                channelIdCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Right;
                                channelIdCell.Blocks.FirstBlock.Margin = new Thickness(30, 0, 5, 0);
                                sampleChannelResultsValueRow.Cells.Add(channelIdCell);
                                bodyRowGroup.Rows.Add(sampleChannelResultsValueRow);
                                for (int i = 0; i < headerRow.Cells.Count - 1; i++)
                                {
                                    sampleChannelResultsValueRow.Cells.Add(new TableCell());
                                }

                                resultRows.Add(sampleChannelResultsRow.Key, sampleChannelResultsValueRow);
                            }

                            // Добавляем информацию в строку
                            sampleChannelResultsValueRow.Cells[index] = isResultACommonResult
                                                                        ? CreateCell(
                                                                            (Pair<bool, string>)
                                                                            (object)sampleChannelResultsRow.Value)
                                                                        : CreateCell(
                                                                            sampleChannelResultsRow.Value as string);
                        }
                    }
                }
            }

            // Only column 0, holding group names and sub-row labels, gets a measured width.
            double columnWidth = GetColumnWidth(bodyRowGroup, 0);
            table.Columns.Add(
                new TableColumn
                    {
                        Width = new GridLength(
                            columnWidth,
                            GridUnitType.Pixel)
                    });

            table.RowGroups.Add(bodyRowGroup);
            flowDoc.Blocks.Add(table);
        }

        /// <summary>
        /// Метод создания таблицы со сгруппированными по образцу, информации канала и по параметрам
        /// большими/малыми смеси/часы дополнительными результатами.
        /// </summary>
        /// <param name="sampleResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        private static void CreateAdditionalResultsTable(IEnumerable<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>> sampleResults, string title, FlowDocument flowDoc)
        {
            // Three-level sample layout. Three caption columns (ID, biomaterial, positions) each
            // span all three header rows. They are followed by header tiers of outer key, then
            // middle key, then inner key, with one body row per sample.
            flowDoc.Blocks.Add(CreateTitleParagraph(title));

            Table table = CreateTable();

            var headerRowGroup = new TableRowGroup();

            // Строки заголовка
            var headerRow = CreateHeaderRow();
            var subHeaderRow = CreateHeaderRow();
            var subHeaderSubRow = CreateHeaderRow();
            var sampleIdHeaderCell = CreateHeaderCell(DetailedResultsRes.SampleIdText);
            sampleIdHeaderCell.RowSpan = 3;
            var biomaterialHeaderCell = CreateHeaderCell(DetailedResultsRes.BiomaterialWord);
            biomaterialHeaderCell.RowSpan = 3;
            var samplePosHeaderCell = CreateHeaderCell(DetailedResultsRes.SamplePosText);
            samplePosHeaderCell.RowSpan = 3;
            headerRow.Cells.Add(sampleIdHeaderCell);
            headerRow.Cells.Add(biomaterialHeaderCell);
            headerRow.Cells.Add(samplePosHeaderCell);
            headerRowGroup.Rows.Add(headerRow);
            headerRowGroup.Rows.Add(subHeaderRow);
            headerRowGroup.Rows.Add(subHeaderSubRow);
            table.RowGroups.Add(headerRowGroup);

            // Признаковые данные по колонкам
            var columnResultDictionary = new Dictionary<string, Dictionary<string, Dictionary<string, Pair<int, int>>>>();

            // Проход по всей таблице для получения списка колонок заголовка
            foreach (var sample in sampleResults)
            {
                foreach (var channelDictionary in sample.Second)
                {
                    Dictionary<string, Dictionary<string, Pair<int, int>>> channelResults;
                    if (columnResultDictionary.ContainsKey(channelDictionary.Key))
                    {
                        channelResults = columnResultDictionary[channelDictionary.Key];
                    }
                    else
                    {
                        channelResults = new Dictionary<string, Dictionary<string, Pair<int, int>>>();
                        columnResultDictionary.Add(channelDictionary.Key, channelResults);
                    }

                    foreach (var mixDictionary in channelDictionary.Value)
                    {
                        Dictionary<string, Pair<int, int>> mixResults;
                        if (channelResults.ContainsKey(mixDictionary.Key))
                        {
                            mixResults = channelResults[mixDictionary.Key];
                        }
                        else
                        {
                            mixResults = new Dictionary<string, Pair<int, int>>();
                            channelResults.Add(mixDictionary.Key, mixResults);
                        }

                        foreach (var resultDictionary in mixDictionary.Value)
                        {
                            if (!mixResults.ContainsKey(resultDictionary.Key))
                            {
                                mixResults.Add(resultDictionary.Key, new Pair<int, int>(-1, -1));
                            }
                        }
                    }
                }
            }

            // Slots are numbered across all groups in enumeration order. For example, A: {m1: {r1,
            // r2}, m2: {r1}} and B: {m1: {r3}} give A/m1/r1 = 0, A/m1/r2 = 1, A/m2/r1 = 2 and
            // B/m1/r3 = 3.
            int colCounter = 0;
            foreach (var resultDictionary in columnResultDictionary)
            {
                var headerCell = CreateHeaderCell(resultDictionary.Key);
                headerRow.Cells.Add(headerCell);

                int colCounterSubHeader = 0;
                foreach (var mixDictionary in resultDictionary.Value)
                {
                    var subHeaderCell = CreateHeaderCell(mixDictionary.Key);
                    subHeaderRow.Cells.Add(subHeaderCell);
                    if (mixDictionary.Value.Count > 0)
                    {
                        subHeaderCell.ColumnSpan = mixDictionary.Value.Count;
                    }

                    // A top cell spans the sum of its sub-columns. In the example above, A spans
                    // 3, A's m1 spans 2, and B spans 1.
                    colCounterSubHeader += mixDictionary.Value.Count;
                    foreach (var channelDictionary in mixDictionary.Value)
                    {
                        var subHeaderSubCell = CreateHeaderCell(channelDictionary.Key);
                        subHeaderSubRow.Cells.Add(subHeaderSubCell);
                        channelDictionary.Value.First = colCounter;

                        colCounter++;
                    }
                }

                if (colCounterSubHeader > 0)
                {
                    headerCell.ColumnSpan = colCounterSubHeader;
                }
            }

            // Проход по таблице для заполнения строк
            var bodyRowGroup = new TableRowGroup();
            // sample.First is dereferenced without a check, so each sample in this input must
            // carry non-null info.
            foreach (var sample in sampleResults)
            {
                var rowSample = UseHeaderGroupStyle ? CreateGroupHeaderRow() : CreateValueRow();
                bodyRowGroup.Rows.Add(rowSample);
                var sampleIdCell = UseHeaderGroupStyle
                                       ? CreateCell(sample.First.Name)
                                       : CreateHeaderCell(sample.First.Name);
                sampleIdCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                sampleIdCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                rowSample.Cells.Add(sampleIdCell);
                var biomaterialCell = UseHeaderGroupStyle
                                          ? CreateCell(sample.First.Biomaterial)
                                          : CreateHeaderCell(sample.First.Biomaterial);
                biomaterialCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                biomaterialCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                rowSample.Cells.Add(biomaterialCell);
                var positionsCell = UseHeaderGroupStyle
                                        ? CreateCell(sample.First.Positions)
                                        : CreateHeaderCell(sample.First.Positions);
                positionsCell.Blocks.FirstBlock.TextAlignment = TextAlignment.Left;
                positionsCell.Blocks.FirstBlock.Margin = new Thickness(5, 2, 2, 2);
                rowSample.Cells.Add(positionsCell);
                // One empty cell per slot, after the three caption cells, so that any slot + 3 is
                // a valid index.
                for (int i = 0; i < colCounter; i++)
                {
                    rowSample.Cells.Add(new TableCell());
                }

                foreach (var channelDictionary in sample.Second)
                {
                    if (columnResultDictionary.ContainsKey(channelDictionary.Key))
                    {
                        var mixColumnResults = columnResultDictionary[channelDictionary.Key];
                        foreach (var mixDictionary in channelDictionary.Value)
                        {
                            if (mixColumnResults.ContainsKey(mixDictionary.Key))
                            {
                                var resultColumnResults = mixColumnResults[mixDictionary.Key];
                                foreach (var resultDictionary in mixDictionary.Value)
                                {
                                    if (resultColumnResults.ContainsKey(resultDictionary.Key))
                                    {
                                        // The offset of 3 skips the caption columns. In the
                                        // example above, a value at A/m2/r1 (slot 2) lands in cell
                                        // 5.
                                        rowSample.Cells[resultColumnResults[resultDictionary.Key].First + 3].Blocks.Add(
                                            CreateParagraph(resultDictionary.Value));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The three caption columns get fixed widths measured from the body rows; the result
            // columns are left without TableColumn entries.
            double columnWidth = GetColumnWidth(bodyRowGroup, 0);
            table.Columns.Add(
                new TableColumn
                    {
                        Width = new GridLength(
                            columnWidth,
                            GridUnitType.Pixel)
                    });
            columnWidth = GetColumnWidth(bodyRowGroup, 1);
            table.Columns.Add(
                new TableColumn
                    {
                        Width = new GridLength(
                            columnWidth,
                            GridUnitType.Pixel)
                    });
            columnWidth = GetColumnWidth(bodyRowGroup, 2);
            table.Columns.Add(
                new TableColumn
                    {
                        Width = new GridLength(
                            columnWidth,
                            GridUnitType.Pixel)
                    });

            table.RowGroups.Add(bodyRowGroup);
            flowDoc.Blocks.Add(table);
        }

        /// <summary>
        /// Метод создания таблицы с обычными результатами.
        /// </summary>
        /// <param name="dataResults">Данные для отображения.</param>
        /// <param name="title">Заголовок таблицы.</param>
        /// <param name="flowDoc">Документ, в котором идет отображение.</param>
        /// <param name="isForReagents">Признак отображения для реагентов.</param>
        private static void CreateCommonResultsTable(IEnumerable<Pair<SampleDetailedInfo, List<Triple<string, string, Pair<bool, string>>>>> dataResults, string title, FlowDocument flowDoc, bool isForReagents)
        {
            // Each triple becomes one column keyed by its First. The cell text is Second, a
            // newline, then Third.Second, coloured by Third.First (red when true, green when
            // false). Values are wrapped under the empty key so they land on the sample's caption
            // row. ToDictionary throws if two triples of one sample share the same First.
            var commonResults =
                new List<Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Pair<bool, string>>>>>();
            foreach (var item in dataResults)
            {
                var localResults = item.Second.ToDictionary(
                    result => result.First,
                    result => new Dictionary<string, Pair<bool, string>>
                                  {
                                      { string.Empty, new Pair<bool, string>(result.Third.First, result.Second + Environment.NewLine + result.Third.Second) }
                                  });
                commonResults.Add(
                    new Pair<SampleDetailedInfo, Dictionary<string, Dictionary<string, Pair<bool, string>>>>(item.First, localResults));
            }

            // Inverted so that reagent tables drop the biomaterial column and sample tables keep
            // it.
            CreateAdditionalResultsTable(commonResults, title, flowDoc, !isForReagents);
        }

        /// <summary>
        /// Метод добавления параграфа с заголовком и информацией в параграф.
        /// </summary>
        /// <param name="paragraph">Параграф.</param>
        /// <param name="caption">Заголовок.</param>
        /// <param name="value">Значение, которое нужно положить.</param>
        private static void AddInfoToParagraph(Paragraph paragraph, string caption, string value)
        {
            // Produces a bold caption with ": " appended, the value in normal weight, and a line
            // break. For example, a caption "Series" with value "12" shows as "Series: 12" on its
            // own line.
            var bold = new Bold();
            bold.Inlines.Add(string.Format("{0}: ", caption));
            paragraph.Inlines.Add(bold);
            paragraph.Inlines.Add(
                new Run(value)
                    {
                        FontWeight = FontWeights.Normal
                    });
            paragraph.Inlines.Add(new LineBreak());
        }

        /// <summary>
        /// Метод генерирования параграфа, содержащего переданный текст.
        /// </summary>
        /// <param name="text">Текст для параграфа.</param>
        /// <returns>Созданный параграф.</returns>
        private static Paragraph CreateParagraph(string text)
        {
            // Every text paragraph, including the text inside cells, starts centred at
            // CellFontSize. Callers change alignment and margins afterwards through
            // Blocks.FirstBlock.
            return new Paragraph(new Run { Text = text }) { FontSize = CellFontSize, TextAlignment = TextAlignment.Center };
        }

        /// <summary>
        /// Метод генерирования параграфа заголовка.
        /// </summary>
        /// <param name="text">Текст для параграфа.</param>
        /// <returns>Созданный параграф.</returns>
        private static Paragraph CreateTitleParagraph(string text)
        {
            // A title is a centred paragraph, made bold and sized with TitleFontSize instead of
            // CellFontSize.
            Paragraph paragraph = CreateParagraph(text);
            paragraph.FontWeight = FontWeights.Bold;
            paragraph.FontSize = TitleFontSize;
            return paragraph;
        }

        /// <summary>
        /// Метод генерирования ячейки таблицы, содержащего переданный текст.
        /// </summary>
        /// <param name="text">Текст для ячейки.</param>
        /// <returns>Созданная ячейка.</returns>
        private static TableCell CreateCell(string text)
        {
            return new TableCell(CreateParagraph(text));
        }

        /// <summary>
        /// Метод генерирования ячейки таблицы, содержащего переданный текст.
        /// </summary>
        /// <param name="value">Текст для ячейки и признак необходимости окраски текста.</param>
        /// <returns>Созданная ячейка.</returns>
        private static TableCell CreateCell(Pair<bool, string> value)
        {
            // Red when the flag is true, green when it is false. The colour is set on the cell,
            // and the paragraph inherits it.
            return new TableCell(CreateParagraph(value.Second))
                             {
                                 Foreground = value.First ? Brushes.Red : Brushes.Green
                             };
        }

        /// <summary>
        /// Метод генерирования полужирной ячейки таблицы, содержащего переданный текст.
        /// </summary>
        /// <param name="text">Текст для ячейки.</param>
        /// <returns>Созданная ячейка.</returns>
        private static TableCell CreateBoldTextCell(string text)
        {
            // Bold weight is set on the cell, and its paragraph inherits it.
            TableCell result = CreateCell(text);
            result.FontWeight = FontWeights.Bold;
            return result;
        }

        /// <summary>
        /// Метод генерирования заголовочной ячейки таблицы, содержащего переданный текст.
        /// </summary>
        /// <param name="text">Текст для ячейки.</param>
        /// <returns>Созданная ячейка.</returns>
        private static TableCell CreateHeaderCell(string text)
        {
            TableCell result = CreateBoldTextCell(text);
            // A header cell is a bold cell that also carries the header brushes itself, so it
            // keeps them even inside a value row or a group row.
            result.Background = HeaderCellBackground;
            result.Foreground = HeaderCellForeground;
            return result;
        }

        /// <summary>
        /// Метод генерирования заголовочной ряда таблицы.
        /// </summary>
        /// <returns>Созданный ряд.</returns>
        private static TableRow CreateHeaderRow()
        {
            return new TableRow
                       {
                           Background = HeaderCellBackground, Foreground = HeaderCellForeground
                       };
        }

        /// <summary>
        /// Метод генерирования заголовочной ряда таблицы с наименованием образца.
        /// </summary>
        /// <returns>Созданный ряд.</returns>
        private static TableRow CreateGroupHeaderRow()
        {
            // Group rows use their own brushes, bold weight and the cell font size. Unlike
            // CreateValueRow, they do not flip the alternating-row flag.
            return new TableRow
                       {
                           Background = HeaderGroupCellBackground,
                           Foreground = HeaderGroupCellForeground,
                           FontWeight = FontWeights.Bold,
                           FontSize = CellFontSize
                       };
        }

        /// <summary>
        /// Метод генерирования ряда с результатом таблицы.
        /// </summary>
        /// <returns>Созданный ряд.</returns>
        private static TableRow CreateValueRow()
        {
            var result = new TableRow();
            // Banding is shared through a static flag that each call flips. After CreateTable
            // resets it, the first value row is plain, the second gets AlterRowBackground, the
            // third is plain, and so on. Caption rows and sub-rows made here take part in the same
            // sequence.
            if (isAlterRow)
            {
                result.Background = AlterRowBackground;
            }

            isAlterRow = !isAlterRow;
            return result;
        }

        /// <summary>
        /// Метод создания таблицы для печати.
        /// </summary>
        /// <returns>Созданная таблица.</returns>
        private static Table CreateTable()
        {
            // Resetting the flag makes every table start its banding with a plain row. The border
            // reuses the header background brush.
            isAlterRow = false;
            return new Table
                       {
                           CellSpacing = 0,
                           BorderThickness = new Thickness(1),
                           BorderBrush = HeaderCellBackground
                       };
        }

        /// <summary>
        /// Метод получения ширины колонки таблицы.
        /// </summary>
        /// <param name="rowGroup">Группа строк для определения ширины.</param>
        /// <param name="cellIndex">Индекс ячейки в строке.</param>
        /// <returns>Ширина колонки таблицы.</returns>
        private static double GetColumnWidth(TableRowGroup rowGroup, int cellIndex)
        {
            // Returns the widest measured cell at the given index across the group's rows, or 0
            // when the group has no rows. Text is measured with the cell's own font settings and
            // the current UI culture.
            double columnWidth = 0;
            foreach (TableRow row in rowGroup.Rows)
            {
                // This assumes every row in the group has a cell at this index whose first block
                // is a Paragraph starting with a Run. Every row produced by CreateCell,
                // CreateHeaderCell and the sample rows meets this. Empty TableCell fillers would
                // fail the cast, so fillers that can stand in a caption column use CreateCell.
                TableCell currentCell = row.Cells[cellIndex];
                var formattedText = new FormattedText(
                    ((Run)((Paragraph)currentCell.Blocks.FirstBlock).Inlines.FirstInline).Text,
                    System.Threading.Thread.CurrentThread.CurrentUICulture,
                    currentCell.FlowDirection,
                    new Typeface(
                        currentCell.FontFamily, currentCell.FontStyle, currentCell.FontWeight, currentCell.FontStretch),
                    currentCell.FontSize,
                    currentCell.Foreground);

                // Text width plus the first block's left and right margins and paddings, plus 30.
                // For example, text 80 units wide with margins of 5 and 2 and no padding gives 80
                // + 7 + 30 = 117.
                double width = formattedText.Width + currentCell.Blocks.FirstBlock.Margin.Left +
                               currentCell.Blocks.FirstBlock.Margin.Right +
                               currentCell.Blocks.FirstBlock.Padding.Left + currentCell.Blocks.FirstBlock.Padding.Right +
                               30;
                if(width > columnWidth)
                {
                    columnWidth = width;
                }
            }

            return columnWidth;
        }

        /// <summary>
        /// Метод печати данных.
        /// </summary>
        public void PrintDetails()
        {
            // ShowDialog returns a nullable bool, so the comparison with true skips both
            // cancellation and a null result.
            var printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                // Page size follows the printable area chosen in the dialog, with 50 units of
                // padding. ColumnWidth is set to the full page width so the content flows in a
                // single column instead of being split.
                var flowDoc = new FlowDocument
                                  {
                                      PageHeight = printDialog.PrintableAreaHeight,
                                      PageWidth = printDialog.PrintableAreaWidth,
                                      PagePadding = new Thickness(50),
                                      ColumnWidth = printDialog.PrintableAreaWidth
                                  };

                // The print copy gets the task titles, and graphs rendered to bitmaps, so the live
                // graph views stay in the on-screen document.
                this.FillDocument(flowDoc, true, true);
                // Pages come from the document's paginator; the job description passed is an empty
                // string.
                printDialog.PrintDocument(((IDocumentPaginatorSource)flowDoc).DocumentPaginator, string.Empty);
            }
        }

        /// <summary>
        /// Метод обработки команды печати.
        /// </summary>
        /// <param name="sender">Объект, инициировавший событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void PrintCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Command handler that delegates to PrintDetails, so the command and direct calls
            // share one print path.
            this.PrintDetails();
        }
    }
}
